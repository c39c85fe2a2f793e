using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The "ships" config: the ship skins in carousel order, how each one is unlocked, and the
	/// level that unlocks the ship selector.
	/// </summary>
	public class Ships : IShips
	{
		private const string KEY_UNLOCK_LEVEL = "unlockLevel";
		private const string KEY_SHIPS = "ships";

		/// <summary>
		/// How a skin is obtained. The name is part of the unlock text's localization key.
		/// </summary>
		public enum UnlockType
		{
			None,
			Collections,
			FacebookLogin
		}

		/// <summary>
		/// One skin. collectionId names the collection whose reward unlocks it, for Collections.
		/// </summary>
		public class ShipData
		{
			private const string KEY_SHIP_ID = "shipId";
			private const string KEY_UNLOCK_TYPE = "unlockType";
			private const string KEY_COLLECTION_ID = "collectionId";

			public ShipData(JSONNode data)
			{
				shipId = EnumUtils.ParseEnum<ShipId>(data.GetString(KEY_SHIP_ID, ShipId.Default.ToString()));
				unlockType = EnumUtils.ParseEnum<UnlockType>(data.GetString(KEY_UNLOCK_TYPE, UnlockType.None.ToString()));
				collectionId = data.GetString(KEY_COLLECTION_ID, null);
			}

			public ShipId shipId { get; private set; }
			public UnlockType unlockType { get; private set; }
			public string collectionId { get; private set; }
		}

		public Ships()
		{
			unlockLevel = new WorldLevelPair();
			shipsData = new List<ShipData>();
		}

		public WorldLevelPair unlockLevel { get; private set; }

		public List<ShipData> shipsData { get; private set; }

		/// <summary>
		/// A missing unlock level means world 0, level 0. The ship list is rebuilt in config order.
		/// </summary>
		public void Update(JSONNode data)
		{
			unlockLevel = new WorldLevelPair();
			unlockLevel.Update(data.GetNode(KEY_UNLOCK_LEVEL), new WorldLevelPair());

			shipsData = data.GetNode(KEY_SHIPS).ToList(node => new ShipData(node));
		}
	}
}
