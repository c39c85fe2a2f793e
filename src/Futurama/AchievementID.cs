/*
 * Maps world numbers to the achievement ID strings for mastering or beating a world, and holds the
 * ID strings of the other one-off achievements as constants. Callers pass these strings to the
 * achievements service, which stores and reports them by the exact string.
 */
namespace Alsanor.Futurama {
	public static class AchievementID
	{
        /// <summary>
        /// Returns the mastery achievement for worlds 0 to 9. Any other number, such as -1 or 10,
        /// falls into the default branch that is shared with case 0, so it silently yields world
        /// 0's ID rather than failing.
        /// </summary>
        public static string MasteryWorld(int id)
		{
			switch(id)
			{
				case 0:
				default: return "<MASTER_WORLD_0_ACHIEVEMENT_ID>"; // MASTER_WORLD_0   
				case 1: return "<MASTER_WORLD_1_ACHIEVEMENT_ID>"; // MASTER_WORLD_1
				case 2: return "<MASTER_WORLD_2_ACHIEVEMENT_ID>"; // MASTER_WORLD_2
				case 3: return "<MASTER_WORLD_3_ACHIEVEMENT_ID>"; // MASTER_WORLD_3
				case 4: return "<MASTER_WORLD_4_ACHIEVEMENT_ID>"; // MASTER_WORLD_4
				case 5: return "<MASTER_WORLD_5_ACHIEVEMENT_ID>"; // MASTER_WORLD_5
				case 6: return "<MASTER_WORLD_6_ACHIEVEMENT_ID>"; // MASTER_WORLD_6
				case 7: return "<MASTER_WORLD_7_ACHIEVEMENT_ID>"; // MASTER_WORLD_7
				case 8: return "<MASTER_WORLD_8_ACHIEVEMENT_ID>"; // MASTER_WORLD_8
				case 9: return "<MASTER_WORLD_9_ACHIEVEMENT_ID>"; // MASTER_WORLD_9
			}
		}

        /// <summary>
        /// Same mapping as MasteryWorld, but for beating a world. Numbers outside 0 to 9 also
        /// return world 0's ID.
        /// </summary>
        public static string BeatenWorld(int id)
		{
			switch(id)
			{
				case 0:
				default: return "<BEAT_WORLD_0_ACHIEVEMENT_ID>"; // BEAT_WORLD_0   
				case 1: return "<BEAT_WORLD_1_ACHIEVEMENT_ID>"; // BEAT_WORLD_1
				case 2: return "<BEAT_WORLD_2_ACHIEVEMENT_ID>"; // BEAT_WORLD_2
				case 3: return "<BEAT_WORLD_3_ACHIEVEMENT_ID>"; // BEAT_WORLD_3
				case 4: return "<BEAT_WORLD_4_ACHIEVEMENT_ID>"; // BEAT_WORLD_4
				case 5: return "<BEAT_WORLD_5_ACHIEVEMENT_ID>"; // BEAT_WORLD_5
				case 6: return "<BEAT_WORLD_6_ACHIEVEMENT_ID>"; // BEAT_WORLD_6
				case 7: return "<BEAT_WORLD_7_ACHIEVEMENT_ID>"; // BEAT_WORLD_7
				case 8: return "<BEAT_WORLD_8_ACHIEVEMENT_ID>"; // BEAT_WORLD_8
				case 9: return "<BEAT_WORLD_9_ACHIEVEMENT_ID>"; // BEAT_WORLD_9
			}
		}

		/// <summary>
		/// Plain constants; the value is the key used both in persistent storage and when
		/// reporting, so changing one orphans any stored unlock state under the old string.
		/// </summary>
		public const string LOOSE_LEVEL_2                   = "<LOOSE_LEVEL_2_ACHIEVEMENT_ID>";
		
		public const string BUY_HARD_CURRENCY               = "<BUY_HARD_CURRENCY_ACHIEVEMENT_ID>";
		

		public const string WATCH_COMIC_ON_STORY_BOOK       = "<WATCH_COMIC_ON_STORY_BOOK_ACHIEVEMENT_ID>";
		public const string ANSWER_SATISFACTORY_SERVICE_POSITIVE = "<ANSWER_SATISFACTORY_SERVICE_POSITIVE_ACHIEVEMENT_ID>";

		public const string ROUNDS_PLAYED_1729              = "<ROUNDS_PLAYED_1729_ACHIEVEMENT_ID>";
		public const string ROUNDS_PLAYED_1999              = "<ROUNDS_PLAYED_1999_ACHIEVEMENT_ID>";

		public const string AD_SPIN_1                       = "<AD_SPIN_1_ACHIEVEMENT_ID>";
		public const string AD_SPIN_5                       = "<AD_SPIN_5_ACHIEVEMENT_ID>";
		public const string AD_SPIN_100                     = "<AD_SPIN_100_ACHIEVEMENT_ID>";

		
	} // AchievementID
} // Alsanor.Futurama
