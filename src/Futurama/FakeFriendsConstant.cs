/*
 * Holds the fixed setup for the fake friends shown on the meta map: generator seeds and skips, how
 * many fake friends there are, their start offsets, step sizes and minimum levels, and their ids
 * with matching localization keys. GetCharacterNameLocalizationKey maps an id to a key by array
 * position, so the id and key arrays must stay in the same order.
 */
namespace Alsanor.Futurama {
	public class FakeFriendsConstant {
		public const int RANDOM_SEED_META_MAP		= 437179443;		//	Dedicated seed for meta map random
		public const int RANDOM_SKIP_META_MAP		= 100;				//	Dedicated skip for meta map random
		public const int RANDOM_SEED_SCORES			= 437163494;		//	Dedicated seed for score random
		public const int RANDOM_SKIP_SCORES			= 100;				//	Dedicated skip for score random	
		public const int AMOUNT_FAKE_FRIENDS 		= 15;
		public const int MIN_DISTANCE_TO_END_OF_CONTENT	= 25;			//	How many levels before the end we are using dynamic progression
		/// <summary>
		/// Each level adds two draws from this array, so a fake friend moves 0, 1 or 2 levels per
		/// simulated level.
		/// </summary>
		public static int[] RANDOM_STEPS 		= new int[]{ 0, 1 };
		/// <summary>
		/// Level-0 start positions. Negative values are raised later by MIN_LEVEL.
		/// </summary>
		public static int[] STARTING_POSITIONS 		= new int[]{ -2, -1, 0, 1, 2, 3, 4, 5 };
		/// <summary>
		/// Minimum global level per fake friend, indexed by friend. It needs at least
		/// AMOUNT_FAKE_FRIENDS (15) entries.
		/// </summary>
		public static int[] MIN_LEVEL 				= new int[] { 2, 3, 4, 6, 9, 11, 14, 19, 20, 25, 27, 31, 40, 46, 49 };

		public static WorldLevelPair 					startDynamicProgression = new WorldLevelPair() { world = 0, level = 0 };

		public static string NUMBER_NINE_MAN_ID			= "number-nine-man";
		/// <summary>
		/// Has 18 ids, but GetFakeFriendsProgressData uses only the first 15, by index.
		/// </summary>
		public static string[] FAKE_FRIEND_IDS 			= new string[]{ "hedoism-bot",       "hyper-chicken",   "hypnotoad",       "scruffy",        "wernstrom",   "countess",   "elzar",       "fanny",      "harold",     "matt",             NUMBER_NINE_MAN_ID,   "miss-universe",    "mordo",    "pazuzu",     "petunisa",     "sal",     "seymour",    "tinny-tim" };
		public static string[] FAKE_FRIEND_LOCALIZATION_KEYS = new string[]{ "fake_friend_hedoism_bot",  "fake_friend_hyper_chicken",  "fake_friend_hypnotoad",  "fake_friend_scruffy",  "fake_friend_wernstrom",  "fake_friend_countess",  "fake_friend_elzar",  "fake_friend_fanny",  "fake_friend_harold",  "fake_friend_matt",  "fake_friend_number_nine_man",  "fake_friend_miss_universe",  "fake_friend_mordo", "fake_friend_pazuzu",  "fake_friend_petunisa",  "fake_friend_sal",  "fake_friend_seymour",  "fake_friend_tinny_tim" };

		/// <summary>
		/// Linear search that returns an empty string when the id is unknown or the key array is
		/// too short for its index.
		/// </summary>
		public static string GetCharacterNameLocalizationKey( string id )
		{
			string localizationKey = string.Empty;
			for (int i = 0, count = FAKE_FRIEND_IDS.Length; i < count; ++i) 
			{
				var fakeFriendId = FAKE_FRIEND_IDS[i];
				if (fakeFriendId == id && i < FAKE_FRIEND_LOCALIZATION_KEYS.Length) 
				{
					localizationKey	= FAKE_FRIEND_LOCALIZATION_KEYS[i];
					break;
				}
			}
			return localizationKey;
		}
	}
}
