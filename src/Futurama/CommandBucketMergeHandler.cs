/*
 * Merges the local and server copies of a JSON array of commands into one array, pairing entries
 * by their "id" field. Input that is missing, empty or the literal "null" on either side counts as
 * an empty array. Each matched pair becomes one combined command, and unmatched local entries keep
 * their order. Unmatched server entries are appended after them.
 */
namespace Alsanor.Futurama {
	using Alsanor.Foundation.Json;
	using Alsanor.Foundation.Json.Mutable;
	using Alsanor.Services.Core.Data;

	public class CommandBucketMergeHandler : IMergeHandler {
		#region IMergeHandler implementation
		public ISbsData HandleMerge(ISbsData myData, ISbsData serverData) {
			JSONArray localList = !DataIsValid (myData) ? null : JSON.Deserialize (myData.Data).AsCollection (null);
			if (localList == null) {
				localList = JSON.Factory.CreateArray ();
			}

			JSONArray serverList = !DataIsValid (serverData) ? null : JSON.Deserialize (serverData.Data).AsCollection (null);
			if (serverList == null) {
				serverList = JSON.Factory.CreateArray ();
			}

			JSONNode mergedList = MergeCommandList (localList, serverList);
  
			return new SbsRichData (JSON.Serialize (mergedList, false,  1, ' '));
		}

		private static bool DataIsValid(ISbsData data) {
			// A payload of exactly "null", in any letter case, is treated the same as no data, so
			// it never reaches the deserializer.
			return data != null && !string.IsNullOrEmpty (data.Data) && data.Data.ToLowerInvariant () != "null";
		}

		JSONNode MergeCommandList(JSONArray localList, JSONArray serverList) {
			JSONArray mergedList = JSON.Factory.CreateArray ();

			foreach(JSONNode localCommand in localList) {
				// A local command without an id looks up null, which matches the first server
				// command that also has no id.
				JSONNode serverCommand = Find (serverList, "id", localCommand.GetString ("id", null));
				if(serverCommand != null) {
					// Removing the match leaves only unpaired server commands for the second loop.
					// HandleMerge builds this list from a fresh deserialization, so the caller's
					// data is unaffected.
					serverList.Remove (serverCommand);
					mergedList.Add (MergeCommand (localCommand, serverCommand));
				} else {
					mergedList.Add (localCommand);
				}
			}

			foreach (JSONNode serverCommand in serverList) {
				mergedList.Add (serverCommand);
			}

			return mergedList;
		}

		JSONNode Find(JSONArray array, string key, string value) {
			JSONNode found = null;
			foreach (JSONNode node in array) {
				if (node.GetString (key, null) == value) {
					found = node;
					break;
				}
			}
			return found;
		}

		JSONNode MergeCommand(JSONNode localCommand, JSONNode serverCommand) {
			Log.Info ("MERGING COMMANDS " + JSON.Serialize (localCommand, false,  1, ' ') + " AND " + JSON.Serialize (serverCommand, false,  1, ' '));
			JSONNode mergedCommand = JSON.Factory.CreateObjectAsNode ();

			// Id, name, arguments and creation time always come from the server copy. Only the
			// success and completion fields combine both sides.
			mergedCommand.Add ("id", serverCommand.GetString ("id", null));
			mergedCommand.Add ("name", serverCommand.GetString ("name", null));
			mergedCommand.Add ("args", serverCommand.GetCollection ("args", null));
			mergedCommand.Add ("created_at", serverCommand.GetString ("created_at", null));

			bool localSuccess = localCommand.GetBoolean ("success", false);
			bool serverSuccess = serverCommand.GetBoolean ("success", false);

			// Success is an OR: if either side reports success, the merged command is successful.
			mergedCommand.Add ("success", localSuccess ? true : serverSuccess);
			// The later completion time wins. For example, local success true with completed_at
			// 100 and server success false with completed_at 0 merge to success true and
			// completed_at 100.
			mergedCommand.Add ("completed_at", System.Math.Max (localCommand.GetInt ("completed_at", 0), serverCommand.GetInt ("completed_at", 0)));

			Log.Info ("MERGE RESULT: " + JSON.Serialize (mergedCommand, false,  1, ' '));
			return mergedCommand;
		}
		#endregion
	}

}
