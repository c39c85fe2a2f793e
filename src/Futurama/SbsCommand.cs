/*
 * Defines the typed command objects that are read from and written back to the command list JSON.
 * A base class holds the shared fields: creation and completion times, success flag, name and id.
 * Subclasses add one argument taken from the first "args" element as a float, int or string, and
 * the booster command also reads a second element. The factory picks the concrete class by parsing
 * the "name" field as a command type, then fills it through Update. Serialize rebuilds a JSON
 * object with the same keys, so saved lists load back into the same classes.
 */
using System;
using System.Text;

namespace Alsanor.Futurama {
	using Alsanor.Foundation.Json;
	using Alsanor.Foundation.Json.Mutable;
	using Alsanor.Utils;

	/// <summary>
	/// This is the shared part of all commands. Subclasses fix the type and may parse extra
	/// arguments.
	/// </summary>
	public abstract class SbsCommandData {
		public const string CREATED_AT_KEY  = "created_at";
		public const string COMPLETED_AT_KEY = "completed_at";
		public const string SUCCESS_KEY = "success";
		public const string NAME_KEY = "name";
		public const string ID_KEY = "id";
		public const string ARGUMENTS_KEY = "args";

		public abstract SbsCommandDataType type { get; }
		public bool success { get;set; }
		/// <summary>
		/// Zero means not yet completed. CommandBucketService sets this to the epoch time when the
		/// command is processed.
		/// </summary>
		public int completed_at { get;set; }
		public int created_at { get; private set; }
		public string name { get; private set; }
		public string id { get; private set; }

		/// <summary>
		/// Missing keys fall back to 0, false or null instead of failing, so a bare object yields
		/// an uncompleted, unsuccessful command with no id.
		/// </summary>
		public virtual void Update(JSONNode node) {
			created_at = node.GetInt (CREATED_AT_KEY, 0);
			completed_at = node.GetInt (COMPLETED_AT_KEY, 0);
			success = node.GetBoolean (SUCCESS_KEY, false);
			name = node.GetString (NAME_KEY, null);
			id = node.GetString (ID_KEY, null);
		}

		/// <summary>
		/// Only the shared fields are written here. Subclasses append their "args" array.
		/// </summary>
		public virtual JSONNode Serialize() {
			JSONNode node = JSON.Factory.CreateObjectAsNode ();
			node.Add (CREATED_AT_KEY, created_at);
			node.Add (COMPLETED_AT_KEY, completed_at);
			node.Add (SUCCESS_KEY, success);
			node.Add (NAME_KEY, name);
			node.Add (ID_KEY, id);
			return node;
		}

    	public override string ToString () {
    		return string.Format ("[SbsCommand: created_at={0}, completed_at={1}, success={2}, name={3}, id={4}]", created_at, completed_at, success, name, id);
    	}
	}

	/// <summary>
	/// This command takes no arguments, so the base parsing is enough.
	/// </summary>
	public class ResetPlayerProgressData : SbsCommandData {
		public override SbsCommandDataType type {
			get {
				return SbsCommandDataType.ResetPlayerProgress;
			}
		}
	}

	public class SbsCommandDataFactory {
		/// <summary>
		/// Returns null when the name matches none of the handled types, or when parsing throws
		/// before an instance exists.
		/// </summary>
		public SbsCommandData CreateData(JSONNode node) {
			SbsCommandData data = null;
			try {
				// Name values outside these cases leave data null, so the caller drops the entry.
				switch (EnumUtils.ParseEnum<SbsCommandDataType> (node.GetString (SbsCommandData.NAME_KEY, null))) {
				case SbsCommandDataType.AddCurrency:
					data = new SbsCommandIntData.AddCurrencyData ();
					break;
					
				case SbsCommandDataType.SetCurrency:
					data = new SbsCommandIntData.SetCurrencyData ();
					break;
					
				case SbsCommandDataType.AddLives:
					data = new SbsCommandIntData.AddLivesData ();
					break;
					
				case SbsCommandDataType.SetLives:
					data = new SbsCommandIntData.SetLivesData ();
					break;

				case SbsCommandDataType.SetCompanionChargeMultiplier:
					data = new SbsCommandFloatData.SetCompanionChargeMultiplierData ();
					break;

				case SbsCommandDataType.UnlockLevel:
					data = new SbsCommandIntData.UnlockLevelData ();
					break;
				
				case SbsCommandDataType.AddUnlimitedLives:
					data = new SbsCommandFloatData.AddUnlimitedLivesData ();
					break;
				
				case SbsCommandDataType.ResetPlayerProgress:
					data = new ResetPlayerProgressData ();
					break;

				case SbsCommandDataType.AddBoosters:
					data = new SbsCommandIntData.AddBoostersData ();
					break;

				case SbsCommandDataType.AddCard:
					data = new SbsCommandStringData.AddCardData ();
					break;
			}

				if(data != null) {
					// Update runs after the switch so that each subclass's override parses its own
					// arguments.
					data.Update (node);         
				}
			} catch (Exception e) {
				Log.Info ("COMMAND FACTORY : JSON: " + node.ToString ());
				Log.Error ("COMMAND FACTORY : CANNOT PARSE COMMAND ERROR: " + e.Message);
			}
			return data;
		}
	}

	public abstract class SbsCommandFloatData : SbsCommandData {
		public float argument { get; private set; }

		public override void Update(JSONNode node) {
			base.Update(node);
			// Only the first element is read, and any extra elements are ignored.
			JSONArray arguments = node.GetCollection(ARGUMENTS_KEY, null);
			if (arguments != null && arguments.Count > 0) {
				argument = arguments[0].AsFloat();
			} else {
				// Without arguments, the error is logged and argument keeps its default of 0.
				Log.Error("SBS COMMAND FLOAT DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize (node, false,  1, ' '));
			}
		}
		
		public override JSONNode Serialize() {
			JSONNode node = base.Serialize ();
			// The argument is written back as a one-element array, so Update can read it again on
			// the next load.
			node.Add (ARGUMENTS_KEY, new System.Collections.Generic.List<float> { argument });
			return node;
		}

		public class SetCompanionChargeMultiplierData : SbsCommandFloatData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.SetCompanionChargeMultiplier;
				}
			}
		}

		public class AddUnlimitedLivesData : SbsCommandFloatData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.AddUnlimitedLives;
				}
			}
		}
	}
	
	public abstract class SbsCommandIntData : SbsCommandData {
		public int argument { get; private set; }

		public override void Update(JSONNode node) {
			base.Update(node);
			JSONArray arguments = node.GetCollection(ARGUMENTS_KEY, null);
			if (arguments != null && arguments.Count > 0) {
				// The value is read as an int. For example, args [5] gives argument 5.
				argument = arguments[0].AsInt();
			} else {
				// If args is missing or empty, argument stays 0 and only an error is logged.
				Log.Error("SBS COMMAND INT DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize (node, false,  1, ' '));
			}
		}
		
		public override JSONNode Serialize() {
			JSONNode node = base.Serialize ();
			node.Add (ARGUMENTS_KEY, new System.Collections.Generic.List<int> { argument });
			return node;
		}

		public class AddCurrencyData : SbsCommandIntData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.AddCurrency;
				}
			}
		}

		public class SetCurrencyData : SbsCommandIntData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.SetCurrency;
				}
			}
		}

		public class AddLivesData : SbsCommandIntData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.AddLives;
				}
			}
		}

		public class SetLivesData : SbsCommandIntData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.SetLives;
				}
			}
		}

		public class UnlockLevelData : SbsCommandIntData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.UnlockLevel;
				}
			}
		}
		
		public class AddBoostersData : SbsCommandIntData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.AddBoosters;
				}
			}

			/// <summary>
			/// This is parsed from the second args element by Update.
			/// </summary>
			public BoostType boostType { get; set; }

			public override void Update(JSONNode node) {
				JSONArray arguments = node.GetCollection(ARGUMENTS_KEY, null);
				// At least two arguments are required. For example, args [3, t], where t names a
				// BoostType member, gives argument 3 and the parsed boostType.
				if (arguments != null && arguments.Count > 1) {
					boostType = EnumUtils.ParseEnum<BoostType>(arguments[1].AsString());
					// base.Update runs only on this branch. With fewer than two arguments, even
					// the id, name and times stay unset.
					base.Update (node);
				} else {
					Log.Error("SBS COMMAND ADD BOOSTER DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize (node, false,  1, ' '));
				}
			}
			
			public override JSONNode Serialize() {
				JSONNode node = base.Serialize ();
				// The boost type is stored by its enum name, which is the form Update parses.
				node.Add (ARGUMENTS_KEY, new System.Collections.Generic.List<object> { argument, boostType.ToString() });
				return node;
			}
		}
	}

	public abstract class SbsCommandStringData : SbsCommandData {
		public string argument { get; private set; }

		public override void Update(JSONNode node) {
			base.Update(node);
			JSONArray arguments = node.GetCollection(ARGUMENTS_KEY, null);
			if (arguments != null && arguments.Count > 0) {
				// This reads the first element as text.
				argument = arguments[0].AsString();
			} else {
				// A missing string argument stays null.
				Log.Error("SBS COMMAND STRING DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize (node, false,  1, ' '));
			}
		}
		
		public override JSONNode Serialize() {
			JSONNode node = base.Serialize ();
			node.Add (ARGUMENTS_KEY, new System.Collections.Generic.List<string> { argument });
			return node;
		}

		public class AddCardData : SbsCommandStringData {
			public override SbsCommandDataType type {
				get {
					return SbsCommandDataType.AddCard;
				}
			}
		}
	}
}
