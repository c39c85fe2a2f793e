/*
 * Keeps the command list stored in the "Command" bucket and "Command.json" file, turns its JSON
 * into typed command objects, and counts those not yet completed. On startup it loads the cached
 * file. When the base service flags new data, Update rebuilds the list from the shared data under
 * dataLock, rewrites the file and notifies listeners. Marking a command processed stamps it, saves
 * the list to disk and then passes that file to network synchronization.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama {
	using Alsanor.ThreadSafe;
	using Alsanor.Foundation.Json;
	using Alsanor.Foundation.Json.Mutable;
	using Alsanor.Services.Core.Data;
	using Alsanor.Services.Core.ProPlayerData;
	using Alsanor.Service;

	public class CommandBucketService : KeyValueStoreService, ICommandBucketService {
		public const int FORMAT_VERSION = 1;

		private SbsCommandDataFactory _factory = new SbsCommandDataFactory();

		#region System
		/// <summary>
		/// The event starts with an empty delegate, so raising it needs no null check when nobody
		/// listens.
		/// </summary>
		public event Action onCommandsUpdate = delegate {};

		#endregion


		#region implemented abstract members of KeyValueStoreService

		protected override string bucketName {
			get { return "Command"; }
		}
		
		protected override string fileName {
			get { return "Command.json"; }
		}

		protected override IMergeHandler mergeHandler {
			// A new handler is returned on each read. The handler keeps no state between merges.
			get { return new CommandBucketMergeHandler (); }
		}

		protected override int formatVersion {
			get { return FORMAT_VERSION; }
		}
		#endregion

		#region ICommandBucketService implementation

		public int uncompletedCommandsCount { get; private set; }

    	public List<SbsCommandData> commands { get; private set;}

		protected override void Initialize () {
			base.Initialize();
			JSONNode commandsNode = LoadFromDisk();
			// With no cached file, commands stays null and no event fires. The getters below then
			// return null or an empty list.
			if (commandsNode != null) {
				RefreshCommandData (commandsNode);
				uncompletedCommandsCount = GetIncompleteCommands ().Count;
				onCommandsUpdate ();
			}
		}
		
		public void Sync () {
			JSONNode localData = LoadFromDisk ();
			SynchronizeWithNetwork (localData);
		}

		void Update() {
			// Update is called repeatedly, but Refresh runs only while the base service reports
			// new data.
			if (state == ServiceState.NewDataAvailable) {
				Refresh ();
			}
		}

		private void Refresh() {
			Log.Info ("COMMAND BUCKET SERVICE: REFRESH COMMAND LIST");
			// The state is reset before rebuilding, so one batch of new data triggers a single
			// refresh.
			state = ServiceState.Idle;
			lock(dataLock) {
				RefreshCommandData(data);
			}
			// The merged data is written to disk so that the next Initialize starts from it.
			WriteToDisk (data);
			uncompletedCommandsCount = GetIncompleteCommands ().Count;
			onCommandsUpdate ();
		}

		private void RefreshCommandData(JSONNode node) {
			if(commands == null) {
				commands = new List<SbsCommandData>();
			}
			// Clearing and reusing the list keeps the same instance for callers that hold the
			// commands reference.
			commands.Clear();
			foreach (JSONNode commandJSON in node.AsCollection(null)) {
				SbsCommandData commandData = _factory.CreateData(commandJSON);
				// Entries the factory cannot turn into a command come back null and are dropped.
				if (commandData != null) {
					commands.Add (commandData);
				}
			}
		}

		public SbsCommandData GetCommandById(string id) {
			if (commands == null) {
				return null;
			}
			return commands.Find (c => c.id == id);
		}

		public List<SbsCommandData> GetIncompleteCommands() {
			if (commands != null) {
				// A completed_at of zero or less marks a command as not yet run.
				return commands.FindAll (c => c.completed_at<= 0);
			}
			return new List<SbsCommandData> ();
		}

		public void MarkAsProcessed(string id, bool success) {
			Log.Info ("COMMAND BUCKET SERVICE: MARKING AS PROCESSED " + id + " " + success);
			SbsCommandData commandData = commands.Find (c => c.id == id);
			commandData.completed_at = Time.EpochTime ();
			commandData.success = success;

			uncompletedCommandsCount = GetIncompleteCommands ().Count;
			onCommandsUpdate ();
			// Save must come before Sync, because Sync reads the local copy back from disk.
			Save ();
			Sync ();
		}

		private void Save() {
			JSONArray commandsJSON = JSON.Factory.CreateArray();
			foreach(SbsCommandData commandData in commands) {
				commandsJSON.Add(commandData.Serialize());
			}
			WriteToDisk (commandsJSON);
		}

		#endregion
  	}
}
