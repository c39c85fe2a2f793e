/*
 * Holds the game's tunable configuration. Constructors set default values, and each
 * Update(JSONNode) overwrites them from parsed JSON: the root Settings.Update handles the
 * top-level keys, and each nested section class reads its own node. Some keys are read with the
 * current value as a fallback, so a missing key keeps the earlier value; others are read without
 * one. A few sections add logic on top of their values. ReleaseDates answers schedule queries
 * using services handed over in PostConstruct. Progressive and AdaptiveDifficulty pick the entry
 * that matches a level or an attempt average. AdSpin and DiamondWheel draw weighted or uniform
 * random prizes.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Alsanor.Foundation.Json;
using Alsanor.ThreadSafe;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
	/// <summary>
	/// The constructor creates every nested section, so the section properties are not null once
	/// construction is done. Callers reach the sections through properties with private setters, so
	/// the section objects cannot be swapped from outside.
	/// </summary>
	public class Settings : IUpdateable, ISettings
	{
		/// <summary>
		/// Sets the defaults that apply until a config is applied. Keys that Update reads with the
		/// current value as fallback keep these numbers when the config omits them. Keys read
		/// without a fallback replace them on the first Update.
		/// </summary>
		public Settings ()
		{
			view = new Settings.View ();
			adaptiveDifficulty = new Settings.AdaptiveDifficulty ();
			smartRefill = new Settings.SmartRefill ();
			releaseDates = new Settings.ReleaseDates ();
			progressive = new Settings.Progressive ();
			abTests = new Settings.ABTests ();
			twitcher = new Settings.Twitcher ();
			adSpin = new Settings.AdSpin ();
			diamondWheel = new Settings.DiamondWheel ();
			deepLinks = new Settings.DeepLinks ();
			facebookLogin = new Settings.FacebookLogin ();

			comboMinLength = 4;
			comboBulletLength = 5;
			comboBombLength = 6;
			comboRainbowLength = 7;

			scoreComboItem = 20;
			scoreItem = 50;
			scoreBullet = 1000;
			scoreBomb = 1500;
			scoreRainbow = 2000;
			scoreObstacleLayer = 50;
			scoreObjectiveLayer = 2500;
			scoreUltraModifier = 1.5f;

			lastHurrahPlacingScoreMultiplier = 1f;
			lastHurrahFireworkScoreMultiplier = 1f;

			companionChargeScore = 10000;
			completionPercentageAlmost = 0.9f;
			companionBaseCharge = 10;
			// Update calls Update on this pair rather than assigning a new one, so it has to exist
			// before the first Update.
			companionNotCancelableUntil = new WorldLevelPair { world = 0, level = 0 };
			companionReminderArrowMovesAmount = 2;

			urlAppStore = string.Empty;
			urlPlayStore = string.Empty;
			urlHockeyIOS = string.Empty;
			urlHockeyAndroid = string.Empty;

			movesLeftWarning = 5;
			showRateUsAfterLevel = 14;
			rateUsURL = string.Empty;
			minimumRoundsToShowRateUs = 3;
			rateUsReminderAfterNumberOfLevels = 15;
			crashFreeSessionsNeededForRateUs = 3;

			bombExplosions = 1;
			bombDestroysAllLayers = true;

			requestBlockDurationLives = 14400;
			requestBlockDurationSocial = 82800;

			boostSpeedupTime = 3600;

			livesRefillTimeSeconds = 600;
			maxLives = 5;

			acsWeightMatchable = 0.5f;
			acsWeightSwappable = 0.5f;

			snakeMaxSteps = 9;

			showBoostUnlockedPopup = false;

			hailstormHitCount = 6;

			superDroneDeliveryBoostAmount = 3;

			bossMoveDelay = 0f;

			normalDronesAttackValue = 1;
			attackDronesAttackValue = 10;
			colorComboAttackValue = 50;

			cascadeMessageThreshold = 3;

			// Also refreshed in place by Update, so it is created here.
			socialIdentityPrompt = new WorldLevelPair { world = 2, level = 0 };

			readerThreshold = 0.8f;

			toolTipAutoHideDelay = 5f;
			probabilityForCharacterCelebrationOnCascade = 50;

			// Update clears and refills this list, so it has to exist before the first Update.
			videoAdsDeviceBlacklist = new List<string> ();

			interstitialsStartingWorldLevel = new WorldLevelPair { world = 3, level = 1 };
			delayBetweenInterstitialsMinutes = 30;

			noNotificationFromHour = 0f;
			noNotificationToHour = 6f;

			maxNibblonianCount = 3;

			shotgunBulletProbability = 0.65f;

			// Update only overwrites tapCount, tapDelayThreshold and minLevel on this object, so
			// it is created here with their defaults.
			readerDetection = new ReaderDetection { tapCount = 3, tapDelayThreshold = 0.5f, minLevel = 5 };

			converterBulletWeight = 10;
			converterBombWeight = 10;
			converterRainbowWeight = 20;

			starterPackOnExtraMovesScreen = false;

			startScreenCollectionShowDuration = 2f;

			enableCrosslinking = false;
			crosslinkingABTestDivider = 10;

			dailyBucksPopupLevel = 18;
		}

		// IWorldConfig is needed by releaseDates, so we need to inject it periodly
		[Inject]
		public IWorldConfig worldConfig { get; set; }

		[Inject]
		public ITimeService timeService { get; set; }

		/// <summary>
		/// ReleaseDates is created with new in the constructor, so it receives no injection of its
		/// own. This method hands it the two injected services once injection is done. endOfContent
		/// dereferences worldConfig and HasReleaseDatePassed dereferences timeService, so neither
		/// may run before this.
		/// </summary>
		[PostConstruct]
		public void PostConstruct()
		{
			releaseDates.worldConfig = worldConfig;
			releaseDates.timeService = timeService;
		}

		#region Setting sub classes

		/// <summary>
		/// Float durations and delays for the view, with defaults set in the constructor.
		/// </summary>
		public class View : IUpdateable
		{
			public View()
			{
				snapInDuration = 0.2f;
				snapBackDuration = 0.1f;
				dissolveDuration = 0.4f;
				bulletAnimationDelay = 0.1f;
				bombAnimationDelay = 0.1f;
				rainbowAnimationDelay = 0.1f;
				rainbulletAnimationDelay = 0.2f;
				rainbombAnimationDelay = 0.2f;
				rainItemSpawnDuration = 0.2f;
				objectivesBannerVisibleDuration = 1.8f;
				wonBannerVisibleDuration = 0.8f;
				swapItemBoostMoveDuration = 0.3f;
				droppableRemoveDuration = 0.3f;
				climberMoveAnimationDuration = 0.8f;
				nibblonianMoveAnimationDuration = 0.2f;
				nibblonianMovementDelay = 0.333f;
				magnetoCompanionAnimationDuration = 0.3f;
				snakeStepDelay = 0.2f;
				colorBucketStepDuration = 0.2f;
				lastHurrahSpawnAnimationDuration = 0.3f;
				lastHurrahCompanionScoreDuration = 1f;
				lastHurrahFireworksAnimationDuration = 2f;
				lastHurrahBoardHidePhaseDuration = 2f;
				tutorialMoveDelay = 0.5f;
				bossSwapAnimationDelay = 1f;
				worldTitleDuration = 4f;
			}

			public float dissolveDuration { get; set; }
			public float snapInDuration { get; set; }
			public float snapBackDuration { get; set; }
			public float bombAnimationDelay { get; set; }
			public float bulletAnimationDelay { get; set; }
			public float rainbowAnimationDelay { get; set; }
			public float rainbulletAnimationDelay { get; set; }
			public float rainbombAnimationDelay { get; set; }
			public float rainItemSpawnDuration { get; set; }

			public float lastHurrahSpawnAnimationDuration { get; set; }
			public float lastHurrahCompanionScoreDuration { get; set; }
			public float lastHurrahFireworksAnimationDuration { get; set; }
			public float lastHurrahBoardHidePhaseDuration { get; set; }

			public float objectivesBannerVisibleDuration { get; set; }
			public float wonBannerVisibleDuration { get; set; }
			public float swapItemBoostMoveDuration { get; set; }
			public float droppableRemoveDuration { get; set; }
			public float climberMoveAnimationDuration { get; set; }
			public float nibblonianMovementDelay { get; set; }
			public float nibblonianMoveAnimationDuration { get; set; }
			public float magnetoCompanionAnimationDuration { get; set; }
			public float snakeStepDelay { get; set; }
			public float colorBucketStepDuration { get; set; }
			public float tutorialMoveDelay { get; set; }
			public float bossSwapAnimationDelay { get; set; }
			public float worldTitleDuration { get; set; }

			/// <summary>
			/// Keys passed with the current value as a second argument keep that value when absent:
			/// nibblonian, snake, color bucket, tutorial, boss swap and world title. The rest use
			/// the one-argument GetFloat and are always overwritten by whatever it returns.
			/// </summary>
			public void Update(JSONNode data)
			{
				snapInDuration = data.GetFloat("snapInDuration");
				snapBackDuration = data.GetFloat("snapBackDuration");
				dissolveDuration = data.GetFloat("dissolveDuration");
				bulletAnimationDelay = data.GetFloat("bulletAnimationDelay");
				bombAnimationDelay = data.GetFloat("bombAnimationDelay");
				rainbowAnimationDelay = data.GetFloat("rainbowAnimationDelay");
				rainbulletAnimationDelay = data.GetFloat("rainbulletAnimationDelay");
				rainbombAnimationDelay = data.GetFloat("rainbombAnimationDelay");
				rainItemSpawnDuration = data.GetFloat("rainItemSpawnDuration");
				objectivesBannerVisibleDuration = data.GetFloat("objectivesBannerVisibleDuration");
				wonBannerVisibleDuration = data.GetFloat("wonBannerVisibleDuration");
				swapItemBoostMoveDuration = data.GetFloat("swapItemBoostMoveDuration");
				droppableRemoveDuration = data.GetFloat("droppableRemoveDuration");
				climberMoveAnimationDuration = data.GetFloat("climberMoveAnimationDuration");
				nibblonianMoveAnimationDuration = data.GetFloat("nibblonianMoveAnimationDuration", nibblonianMoveAnimationDuration);
				nibblonianMovementDelay = data.GetFloat("nibblonianMovementDelay", nibblonianMovementDelay);
				magnetoCompanionAnimationDuration = data.GetFloat("magnetoCompanionAnimationDuration");
				snakeStepDelay = data.GetFloat("snakeStepDelay", snakeStepDelay);
				colorBucketStepDuration = data.GetFloat("colorBucketStepDuration", colorBucketStepDuration);
				lastHurrahSpawnAnimationDuration = data.GetFloat("lastHurrahSpawnAnimationDuration");
				lastHurrahCompanionScoreDuration = data.GetFloat("lastHurrahCompanionScoreDuration");
				lastHurrahFireworksAnimationDuration = data.GetFloat("lastHurrahFireworksAnimationDuration");
				lastHurrahBoardHidePhaseDuration = data.GetFloat("lastHurrahBoardHidePhaseDuration");
				tutorialMoveDelay = data.GetFloat("tutorialMoveDelay", tutorialMoveDelay);
				bossSwapAnimationDelay = data.GetFloat("bossSwapAnimationDelay", bossSwapAnimationDelay);
				worldTitleDuration = data.GetFloat("worldTitleDuration", worldTitleDuration);
			}
		}

		public View view { get; private set; }

		/// <summary>
		/// Contains all setting values and logic needed for ad spin.
		/// </summary>
		public AdSpin adSpin { get; private set; }

		/// <summary>
		/// Contains all setting values and logic needed for diamond wheel.
		/// </summary>
		public DiamondWheel diamondWheel { get; private set; }

		public AdaptiveDifficulty adaptiveDifficulty { get; private set; }

		/// <summary>
		/// Refill tuning: two enable flags, cascade limits and millisecond time limits, all with
		/// constructor defaults.
		/// </summary>
		public class SmartRefill : IUpdateable
		{
			public SmartRefill()
			{
				smartRefillEnabled = true;
				reshuffleEnabled = true;
				maxCascadesOver10Moves = 18;
				maxCascadesThisMove = 7;
				maxCascadesLastMove = 3;
				turnsBefore5ComboRefill = 3;
				refillTimeLimitMS = 100;
				refillFallbackTimeLimitMS = 500;
				initColorsTimeLimitMS = 500;
			}
			public bool smartRefillEnabled	{ get; set; }
			public bool reshuffleEnabled	{ get; set; }

			public int maxCascadesOver10Moves { get; set; }
			public int maxCascadesThisMove { get; set; }
			public int maxCascadesLastMove { get; set; }
			public int turnsBefore5ComboRefill { get; set; }

			public long refillTimeLimitMS { get; set; }
			public long refillFallbackTimeLimitMS { get; set; }
			public long initColorsTimeLimitMS { get; set; }

			/// <summary>
			/// Every key falls back to the current value. The three millisecond limits are stored
			/// as long but read through GetInt, so the fallback is cast down to int and configured
			/// values must fit in an int.
			/// </summary>
			public void Update(JSONNode data)
			{
				smartRefillEnabled = data.GetBoolean("smartRefillEnabled", smartRefillEnabled);
				reshuffleEnabled = data.GetBoolean("reshuffleEnabled", reshuffleEnabled);
				maxCascadesOver10Moves = data.GetInt("maxCascadesOver10Moves", maxCascadesOver10Moves);
				maxCascadesThisMove = data.GetInt("maxCascadesThisMove", maxCascadesThisMove);
				maxCascadesLastMove = data.GetInt("maxCascadesLastMove", maxCascadesLastMove);
				turnsBefore5ComboRefill = data.GetInt("turnsBefore5ComboRefill", turnsBefore5ComboRefill);
				refillTimeLimitMS = data.GetInt("refillTimeLimitMS", (int)refillTimeLimitMS);
				refillFallbackTimeLimitMS = data.GetInt("refillFallbackTimeLimitMS", (int)refillFallbackTimeLimitMS);
				initColorsTimeLimitMS = data.GetInt("initColorsTimeLimitMS", (int)initColorsTimeLimitMS);
			}
		}

		public SmartRefill smartRefill { get; private set; }

		/// <summary>
		/// Holds a schedule of level and release-date pairs parsed from config. The list keeps the
		/// order in which the JSON object yields its entries and is never sorted, so the queries
		/// below depend on that order.
		/// </summary>
		public class ReleaseDates : IUpdateable
		{
			/// <summary>
			/// Marks a missing or unparsable date. HasReleaseDatePassed treats it as already
			/// passed, so a level without a usable date counts as released.
			/// </summary>
			private static readonly DateTime NO_RELEASE_DATE = DateTime.MinValue;
			private const string REGEX_BASIC_DATE = @"(\d{4})\/(\d{2})\/(\d{2})";
			private const string KEY_RELEASE_LEVEL = "level";
			private const string KEY_RELEASE_DATE = "releaseDate";

			public IWorldConfig worldConfig { get; set; }

			public ITimeService timeService { get; set; }

			public class LevelRelease
			{
				public WorldLevelPair level;
				public DateTime releaseDate;
			}

			public List<LevelRelease> levelReleaseSchedule { get; private set; }

			/// <summary>
			/// Finds the earliest release date that is still in the future and before the year-3000
			/// ceiling, and returns that entry's level. Each later match must be strictly earlier
			/// than the best so far. Example: with dates 3 days ago, in 2 days and in 9 days, the
			/// in-2-days entry's level is returned. With no future dates the result is level 0 of
			/// world amountActiveWorlds.
			/// </summary>
			public WorldLevelPair endOfContent
			{
				get
				{
					DateTime maxDateTime = new DateTime (3000, 01, 1);
					// Compares against Time.UtcNow, while HasReleaseDatePassed compares against
					// timeService.currentMinTime.
					DateTime now = Time.UtcNow ();

					WorldLevelPair maxWorldLevelPair = new WorldLevelPair { world = worldConfig.amountActiveWorlds, level = 0 };

					foreach (LevelRelease loopLevelRelease in levelReleaseSchedule) 
					{
						if(loopLevelRelease.releaseDate > now && loopLevelRelease.releaseDate < maxDateTime)
						{
							maxWorldLevelPair = loopLevelRelease.level;
							maxDateTime = loopLevelRelease.releaseDate;
						}
					}
					return maxWorldLevelPair;
				}
			}

			/// <summary>
			/// Returns the first entry, in list order, whose date has not passed. Because the list
			/// is unsorted, this is the first such entry in config order rather than necessarily
			/// the earliest. If every date has passed or the list is empty, a placeholder for world
			/// 100 level 1 with NO_RELEASE_DATE is returned.
			/// </summary>
			public Settings.ReleaseDates.LevelRelease GetNextReleaseInfo()
			{
				LevelRelease nextLevelRelease = new LevelRelease { level = new WorldLevelPair { world = 100, level = 1}, releaseDate = NO_RELEASE_DATE };

				foreach (LevelRelease loopLevelRelease in levelReleaseSchedule) 
				{
					if(!HasReleaseDatePassed(loopLevelRelease.releaseDate))
					{
						nextLevelRelease = loopLevelRelease;
						break;
					}
				}

				return nextLevelRelease;
			}

			/// <summary>
			/// Walks the whole list and keeps the date of the last entry, in list order, whose
			/// level is at or below the given level. Example: entries for W1L10, W2L1 and W3L1
			/// queried with W2L5 give W2L1's date. A level below every entry yields
			/// NO_RELEASE_DATE, which HasReleaseDatePassed reports as passed.
			/// </summary>
			public DateTime GetReleaseDate (WorldLevelPair level)
			{
				DateTime result = NO_RELEASE_DATE;

				foreach (LevelRelease loopLevelRelease in levelReleaseSchedule) {
					if (loopLevelRelease.level <= level) {
						result = loopLevelRelease.releaseDate;
					}
				}
				return result;
			}

			public ReleaseDates()
			{
				levelReleaseSchedule = new List<LevelRelease>();
			}

			/// <summary>
			/// Rebuilds the schedule from scratch. Each value in the object must carry a level node
			/// and a releaseDate string; the object's keys themselves are ignored.
			/// </summary>
			public void Update (JSONNode node)
			{
				levelReleaseSchedule.Clear();
				JSONObject jsonObject = node.AsDictionary();
				foreach (KeyValuePair<string, JSONNode> levelEntry in jsonObject)
				{
					var level = new WorldLevelPair();
					level.Update(levelEntry.Value.GetNode(KEY_RELEASE_LEVEL));
					levelReleaseSchedule.Add(new LevelRelease{ releaseDate = ParseReleaseDate(levelEntry.Value.GetString(KEY_RELEASE_DATE)), level = level});
				}
			}

			/// <summary>
			/// True when the date is the NO_RELEASE_DATE marker or earlier than
			/// timeService.currentMinTime. A date exactly equal to that time counts as not passed.
			/// </summary>
			public bool HasReleaseDatePassed(DateTime date)
			{
				return date == NO_RELEASE_DATE || date < timeService.currentMinTime;
			}

			/// <summary>
			/// Resolves the level to its scheduled date through GetReleaseDate, with the same
			/// list-order rules.
			/// </summary>
			public bool HasReleaseDatePassed(WorldLevelPair level)
			{
				return HasReleaseDatePassed(GetReleaseDate(level));
			}

			/// <summary>
			/// Searches anywhere in the string for a four-digit year, two-digit month and two-digit
			/// day joined by slashes, because the pattern is not anchored. A string without that
			/// shape logs an error and yields NO_RELEASE_DATE. Digits that match but fall outside
			/// calendar ranges make the DateTime constructor throw instead. The result has
			/// DateTimeKind.Unspecified.
			/// </summary>
			private DateTime ParseReleaseDate(string str)
			{
				Regex rgx = new Regex(REGEX_BASIC_DATE);
				Match match = rgx.Match(str);
				if (match.Success && match.Groups.Count > 3)
				{
					var year = int.Parse(match.Groups[1].Value);
					var month = int.Parse(match.Groups[2].Value);
					var day = int.Parse(match.Groups[3].Value);
					return new DateTime(year, month, day);
				}
				else
				{
					Log.Error (string.Format ("SETTINGS CONFIG: RELEASE DATE {0} IS INVALID {1} : {2}", str, match.Success, match.Groups.Count), string.Empty);
					return NO_RELEASE_DATE;
				}
			}
		}

		public ReleaseDates releaseDates { get; private set; }

		/// <summary>
		/// Keeps the progressive entries sorted by startLevel and exposes, through current, the
		/// entry active for the player's level.
		/// </summary>
		public class Progressive : IUpdateable
		{
			private List<ProgressiveEntry> entries = new List<ProgressiveEntry>();

			public ProgressiveEntry current { get; set; }

			/// <summary>
			/// Clears and rebuilds the list, sorts it ascending by startLevel, and resets current
			/// to the lowest entry. entries[0] is read without a count check, so the node needs at
			/// least one entry.
			/// </summary>
			public void Update(JSONNode data)
			{
				entries.Clear();
				foreach (KeyValuePair<string, JSONNode> pair in data.AsDictionary())
				{
					var entry = new ProgressiveEntry ();
					entry.Update(pair.Value);
					entries.Add(entry);
				}

				// sort list
				entries.Sort((a,b) => { return a.startLevel.CompareTo(b.startLevel);});

				current = entries[0];
			}
				
			/// <summary>
			/// Scans from the highest startLevel downwards and takes the first entry that starts at
			/// or before the given level, i.e. the highest one reached. Example: entries starting
			/// at global levels 1, 20 and 50, with the player on global level 30, select the
			/// level-20 entry. A level before the first start keeps entries[0]. This relies on the
			/// sort done in Update.
			/// </summary>
			public void SetCurrentLevel(WorldLevelPair worldLevelpair)
			{
				if (entries.Count < 1) 
				{
					Log.Info( "Settings.Progressive has no entries!" );
					return;
				}
					
				Log.DebugFormat( "Set progressive setting for level {0}", LevelDataProvider.CalculateGlobalLevelIndex( worldLevelpair.world, worldLevelpair.level ) );

				current = entries [0];
				for( int i = entries.Count - 1; i >= 0; i-- )
				{
					if( entries[i].startLevel <= worldLevelpair )
					{
						current = entries[i];
						break;
					}
				}
			}
		}

		public class ProgressiveEntry : IUpdateable
		{
			public WorldLevelPair startLevel { get; set; }
			public float moveDuration { get; set; }

			public float hintDelay { get; set; }
			public float hintInitialDelay { get; set; }
			public int illegalMovesBeforeShowingHint { get; set; }

			public float objectiveFlyUpDuration { get; set; }
			public float objectiveFlyUpOffset { get; set; }

			public void Update(JSONNode data)
			{
				// startLevel is given in config as a global level index and converted here to a
				// world/level pair.
				startLevel = LevelDataProvider.CalculateWorldLevelPair(data.GetInt("startLevel"));
				moveDuration = data.GetFloat("moveDuration");

				hintDelay = data.GetFloat("hintDelay");
				hintInitialDelay = data.GetFloat("hintInitialDelay");
				illegalMovesBeforeShowingHint = data.GetInt("illegalMovesBeforeShowingHint");

				objectiveFlyUpDuration = data.GetFloat("objectiveFlyUpDuration");
				objectiveFlyUpOffset = data.GetFloat("objectiveFlyUpOffset");
			}
		}


		public Progressive progressive { get; private set; }

		/// <summary>
		/// Two layers of difficulty tuning: global modifiers chosen by the player's level, and
		/// level modifiers chosen by the average number of attempts.
		/// </summary>
		public class AdaptiveDifficulty : IUpdateable
		{
			public AdaptiveDifficulty()
			{
				globalStartingAt = new WorldLevelPair {world = 1, level = 6};
				globalAmountTriesForAverage = 5;
				minValue = 0.5f;
				averageValue = 1f;
				maxValue = 4f;

				globalModifiers = new List<GlobalModifier> ();
				startingAt = new WorldLevelPair{world = 1, level = 6};
				endingAt = new WorldLevelPair{world = 99, level = 99};
				amountTriesForAverage = 5;
				levelModifiers = new List<LevelModifier> ();
				baseModifiers = new float[] {0.8f, 0.85f, 0.9f, 0.95f, 1f, 1.5f, 2f, 2.5f, 3f};
			}

			/// <summary>
			/// The longer of the two averaging windows, so one stored history can serve both
			/// averages. Example: windows of 5 and 8 give 8.
			/// </summary>
			public int triesHistoryMaxLength
			{
				get
				{
					return Math.Max (globalAmountTriesForAverage, amountTriesForAverage);
				}
			}

			public WorldLevelPair globalStartingAt { get; set; }
			public int globalAmountTriesForAverage	{ get; set; }
			public float minValue { get; set; }
			public float averageValue { get; set; }
			public float maxValue { get; set; }
			public List<GlobalModifier> globalModifiers;

			public WorldLevelPair startingAt { get; set; }
			public WorldLevelPair endingAt { get; set; }
			public int amountTriesForAverage { get; set; }
			public List<LevelModifier> levelModifiers;
			public float[] baseModifiers { get; set; }

			/// <summary>
			/// minValue, averageValue and maxValue keep their current value when absent; the other
			/// scalars are read without a fallback. endingAt is only touched when its node exists,
			/// so the world 99 level 99 default survives a config without it. Both modifier lists
			/// are replaced by new lists built from their nodes.
			/// </summary>
			public void Update(JSONNode data)
			{
				globalStartingAt.Update(data.GetNode("globalStartingAt"));
				globalAmountTriesForAverage = data.GetInt("globalAmountTriesForAverage");
				minValue = data.GetFloat("minValue", minValue);
				averageValue = data.GetFloat("averageValue", averageValue);
				maxValue = data.GetFloat("maxValue", maxValue);
				globalModifiers = data.GetNode("globalModifiers").ToList<GlobalModifier> (dict => new GlobalModifier (dict));

				startingAt.Update(data.GetNode("startingAt"));

				if (data.GetNode ("endingAt") != null) {
					endingAt.Update (data.GetNode ("endingAt"));
				}

				amountTriesForAverage = data.GetInt("amountTriesForAverage");
				levelModifiers = data.GetNode("levelModifiers").ToList<LevelModifier> (dict => new LevelModifier (dict));
			}

			/// <summary>
			/// Picks the modifier with the highest minLevel the player has reached. The comparison
			/// with lastMinLevel is strict, so of two modifiers with equal minLevel the earlier one
			/// wins, and a modifier at world 0 level 0 is never chosen. Returns null when none
			/// qualifies, e.g. for an empty list or a player below every minLevel.
			/// </summary>
			public GlobalModifier GetGlobalModifier (WorldLevelPair userWorldLevel) 
			{
				var lastMinLevel = new WorldLevelPair { world = 0, level = 0 };
				GlobalModifier modifier = null;
				foreach (var loopGlobalModifier in globalModifiers) {
					if (loopGlobalModifier.minLevel <= userWorldLevel && loopGlobalModifier.minLevel > lastMinLevel) 
					{
						lastMinLevel = loopGlobalModifier.minLevel;
						modifier = loopGlobalModifier;
					}
				}
				return modifier;
			}

			/// <summary>
			/// Selects by minAverage the same way. Example: modifiers with minAverage 1, 2.5 and 4
			/// and an average of 3 give the 2.5 modifier. The running maximum starts at 0, so a
			/// modifier with minAverage 0 or below is never returned. An average under every
			/// minAverage gives null.
			/// </summary>
			public LevelModifier GetLevelModifier (float averageAttempts) 
			{
				float largestMinAverage = 0;
				LevelModifier modifier = null;
				foreach (var loopLevelModifier in levelModifiers) {
					if (loopLevelModifier.minAverage <= averageAttempts && loopLevelModifier.minAverage > largestMinAverage) {
						largestMinAverage = loopLevelModifier.minAverage;
						modifier = loopLevelModifier;
					}
				}
				return modifier;
			}

			public class GlobalModifier : IUpdateable
			{
				public GlobalModifier ()
				{
					this.minLevel = new WorldLevelPair { world = 1, level = 1 };
					this.minTries = 1;
					this.maxTries = 1;
					this.wonModifierIn = 0.9f;
					this.wonModifierOut = 0.95f;
					this.lostModifierIn = 1.2f;
					this.lostModifierOut = 1.1f;
				}

				/// <summary>
				/// Allocates minLevel first, because Update calls Update on it instead of replacing
				/// it.
				/// </summary>
				public GlobalModifier (JSONNode data)
				{
					this.minLevel = new WorldLevelPair ();
					Update (data);
				}

				public WorldLevelPair minLevel { get; set; }
				public float minTries { get; set; }
				public float maxTries { get; set; }
				public float wonModifierIn { get; set; }
				public float wonModifierOut { get; set; }
				public float lostModifierIn { get; set; }
				public float lostModifierOut { get; set; }

				/// <summary>
				/// Every value is read without a fallback, so the parameterless constructor's
				/// defaults do not survive an Update.
				/// </summary>
				public void Update (JSONNode data)
				{
					minLevel.Update (data.GetNode ("minLevel"));
					minTries = data.GetFloat ("minTries");
					maxTries = data.GetFloat ("maxTries");
					wonModifierIn = data.GetFloat ("wonModifierIn");
					wonModifierOut = data.GetFloat ("wonModifierOut");
					lostModifierIn = data.GetFloat ("lostModifierIn");
					lostModifierOut = data.GetFloat ("lostModifierOut");
				}

				public override string ToString ()
				{
					return string.Format ("[GlobalModifier: minLevel={0}, minTries={1}, maxTries={2}, wonModifierIn={3}, wonModifierOut={4}, lostModifierIn={5}, lostModifierOut={6}]", minLevel, minTries, maxTries, wonModifierIn, wonModifierOut, lostModifierIn, lostModifierOut);
				}
			}

			public class LevelModifier : IUpdateable
			{
				public LevelModifier ()
				{
					this.minAverage = 1;
					this.baseModiMin = new float[] {1, 1, 1.5f, 2, 2.5f, 3};
					this.baseModiMinMax = new float[] {1, 1.5f, 2, 2.5f, 3};
					this.baseModiMax = new float[] {1.5f, 2, 2.5f, 3};
				}

				/// <summary>
				/// Unlike the parameterless constructor, this sets no defaults. Update assigns
				/// every property and replaces all three arrays.
				/// </summary>
				public LevelModifier (JSONNode data)
				{
					Update (data);
				}

				public float minAverage { get; set; }
				public float[] baseModiMin { get; set; }
				public float[] baseModiMinMax { get; set; }
				public float[] baseModiMax { get; set; }

				public void Update (JSONNode data)
				{
					minAverage = data.GetFloat ("minAverage");
					baseModiMin = GetArrayFloat (data, "baseModiMin");
					baseModiMinMax = GetArrayFloat (data, "baseModiMinMax");
					baseModiMax = GetArrayFloat (data, "baseModiMax");
				}

				/// <summary>
				/// Copies the named collection into a float array, keeping its original order.
				/// </summary>
				private float[] GetArrayFloat (JSONNode data, string collectionName)
				{
					var array = data.GetCollection (collectionName);
					List<float> floatList = new List<float> (array.Count);
					foreach (var node in array) {
						floatList.Add (node.AsFloat ());
					}
					return floatList.ToArray ();
				}

				/// <summary>
				/// Chooses one of the three arrays by comparing the average with the global
				/// modifier's tries range. Below minTries gives baseModiMin, above maxTries gives
				/// baseModiMax, and anything between them, bounds included, gives baseModiMinMax.
				/// Example: minTries 2, maxTries 4 and an average of 4 give baseModiMinMax.
				/// globalModifier must not be null, though GetGlobalModifier can return null. The
				/// stored array itself is returned, not a copy.
				/// </summary>
				public float[] GetModifiers (GlobalModifier globalModifier, float averageAttempts)
				{
					float[] usedMinMaxModifiers = baseModiMinMax;
					if (averageAttempts < (float)globalModifier.minTries) {
						usedMinMaxModifiers = baseModiMin;
					} else if (averageAttempts > (float)globalModifier.maxTries) {
						usedMinMaxModifiers = baseModiMax;
					}
					return usedMinMaxModifiers;
				}

				public override string ToString ()
				{
					return string.Format ("[LevelModifier: minAverage={0}, baseModiMin={1}, baseModiMinMax={2}, baseModiMax={3}]", minAverage, baseModiMin, baseModiMinMax, baseModiMax);
				}
			}
		}

		public class ABTests
		{
			public bool collectionsAvailable { get; set; }

			public void Update(JSONNode data)
			{
				// A missing key sets false rather than keeping the previous value.
				collectionsAvailable = data.GetBoolean("collectionsAvailable", false);
			}
		}

		public ABTests abTests { get; private set; }

		/// <summary>
		/// The field initializers serve as defaults; the two disable levels start at 0.
		/// </summary>
		public class Twitcher : IUpdateable
		{
			public int delayInSessionMinSeconds = 10;
			public int delayInSessionMaxSeconds = 300;
			public int replyDelay = 30;
			public int newDailyTwitchAfterHours = 23;
			public int unlockLevel = 12;
			public float delayOSNotificationMinHours = 0.5f;
			public float delayOSNotificationMaxHours = 23;
			public int likeDelaySeconds = 10;
			public float showNotificaitonDuration = 8;
			public int disableDailyTwitchStartLevel;
			public int disableDailyTwitchEndLevel;

			/// <summary>
			/// Each key falls back to the field's current value, so repeated updates from partial
			/// configs keep earlier values.
			/// </summary>
			public void Update(JSONNode data)
			{
				delayInSessionMinSeconds = data.GetInt("delayInSessionMinSeconds", delayInSessionMinSeconds);
				delayInSessionMaxSeconds = data.GetInt("delayInSessionMaxSeconds", delayInSessionMaxSeconds);
				replyDelay = data.GetInt("replyDelay", replyDelay);
				newDailyTwitchAfterHours = data.GetInt("newDailyTwitchAfterHours", newDailyTwitchAfterHours);
				unlockLevel = data.GetInt("unlockLevel", unlockLevel);
				delayOSNotificationMinHours = data.GetFloat("delayOSNotificationMinHours", delayOSNotificationMinHours);
				delayOSNotificationMaxHours = data.GetFloat("delayOSNotificationMaxHours", delayOSNotificationMaxHours);
				likeDelaySeconds = data.GetInt ("likeDelaySeconds", likeDelaySeconds);
				showNotificaitonDuration = data.GetFloat ("showNotificaitonDuraiton", showNotificaitonDuration);
				disableDailyTwitchStartLevel = data.GetInt ("disableDailyTwitchStartLevel", disableDailyTwitchStartLevel);
				disableDailyTwitchEndLevel = data.GetInt ("disableDailyTwitchEndLevel", disableDailyTwitchEndLevel);
			}
		}

		public Twitcher twitcher { get; private set; }

		/// <summary>
		/// Ad wheel configuration plus the random draws over it: a weighted regular prize list, a
		/// jackpot list filtered by level, and replacement of special prizes the user has not
		/// unlocked.
		/// </summary>
		public class AdSpin : IUpdateable
		{
			private const string PRIZES_KEY = "prizes";
			private const string PRIZE_TYPE_KEY = "type";
			private const string PRIZE_SPECIAL_KEY = "isSpecial";
			private const string PRIZE_QUANTITY_KEY = "quantity";
			private const string PRIZE_PROBABILITY_KEY = "probability";
			private const string UNLOCKED_KEY = "unlockedAtGlobalLevel";
			private const string RECHARGE_TIME_KEY = "rechargeTimeSeconds";
			private const string SPECIAL_PROBABILITY_KEY = "specialPrizeProbability";
			private const string JACKPOT_NUMBER_OF_SPINS = "jackpotNumberOfSpins";
			private const string JACKPOT_PRIZES_KEY = "jackpotPrizes";
			private const string JACKPOT_IS_ENABLED_KEY = "isEnabled";
			private const string MINIMUM_LEVEL_KEY = "minimumLevel";

			/// <summary>
			/// Defaults used until Update runs. The prize lists stay null until the first Update.
			/// </summary>
			private int _unlockedAtGlobalLevel = 36;
			private int _rechargeTimeSeconds = 600;
			private int _specialPrizeProbability = 100;
			private List<Prize> _prizes;
			private int _jackpotNumberofSpins = 5;
			private List<Prize> _jackpotPrizes;

			public int rechargeTimeSeconds
			{
				get
				{
					return _rechargeTimeSeconds;
				}
			}

			public int unlockedAtGlobalLevel
			{
				get
				{
					return _unlockedAtGlobalLevel;
				}
			}

			public int jackpotNumberofSpins
			{
				get
				{
					return _jackpotNumberofSpins;
				}
			}

			/// <summary>
			/// Returns the stored list itself, so changes a caller makes to its prizes are visible
			/// to the draws here.
			/// </summary>
			public List<Prize> jackpotPrizes
			{
				get
				{
					return _jackpotPrizes;
				}
			}

			/// <summary>
			/// unlockedAtGlobalLevel and rechargeTimeSeconds keep their value when absent; the
			/// special probability and jackpot spin count are read without a fallback. Both prize
			/// lists are replaced with new lists, which drops Prize objects from an earlier update,
			/// including isEnabled flags cleared by UpdateJackpotPrizesBasedOnLevel. Regular prizes
			/// carry a probability weight, while jackpot prizes carry isEnabled (default true) and
			/// minimumLevel instead.
			/// </summary>
			public void Update(JSONNode data)
			{
				_unlockedAtGlobalLevel = data.GetInt(UNLOCKED_KEY, _unlockedAtGlobalLevel);
				_rechargeTimeSeconds = data.GetInt(RECHARGE_TIME_KEY, _rechargeTimeSeconds);
				_specialPrizeProbability = data.GetInt(SPECIAL_PROBABILITY_KEY);
				_jackpotNumberofSpins = data.GetInt(JACKPOT_NUMBER_OF_SPINS);

				var prizeList = data.GetCollection (PRIZES_KEY);
				_prizes = new List<Prize> ();
		
				foreach (var node in prizeList) 
				{
					_prizes.Add(
						new Prize {
							type = EnumUtils.ParseEnum<RewardId> (node.GetString (PRIZE_TYPE_KEY)),
							isSpecial = node.GetBoolean (PRIZE_SPECIAL_KEY),
							quantity = node.GetInt (PRIZE_QUANTITY_KEY),
							probability = node.GetInt (PRIZE_PROBABILITY_KEY)
						}
					);
				}

				var jackpotList = data.GetCollection (JACKPOT_PRIZES_KEY);
				_jackpotPrizes = new List<Prize> ();

				foreach (var node in jackpotList) 
				{
					var prizeInfo = new Prize 
					{
						type = EnumUtils.ParseEnum<RewardId> (node.GetString (PRIZE_TYPE_KEY)),
						quantity = node.GetInt (PRIZE_QUANTITY_KEY),
						isEnabled = node.GetBoolean (JACKPOT_IS_ENABLED_KEY, true),
						minimumLevel = node.GetInt (MINIMUM_LEVEL_KEY)
					};

					_jackpotPrizes.Add(prizeInfo);
				}
			}

			/// <summary>
			/// Disables every jackpot prize whose minimumLevel, a global level index, converts to a
			/// pair beyond the current level. It never sets isEnabled back to true, so a later call
			/// with a higher level does not restore a prize; only the rebuild in Update does.
			/// </summary>
			public void UpdateJackpotPrizesBasedOnLevel(WorldLevelPair currentLevel)
			{
				foreach (var currentPrize in _jackpotPrizes) 
				{
					if(LevelDataProvider.CalculateWorldLevelPair(currentPrize.minimumLevel) > currentLevel)
					{
						currentPrize.isEnabled = false;
					}
				}
			}

			/// <summary>
			/// Returns null for a negative or out-of-range index instead of throwing.
			/// </summary>
			public Prize GetJackpotPrizeFromIndex(int index)
			{
				Prize jackpotPrize = null;

				if( index < _jackpotPrizes.Count && index >= 0)
				{
					jackpotPrize = _jackpotPrizes[ index ];
				}

				return jackpotPrize;
			}

			/// <summary>
			/// Picks uniformly among the enabled jackpot prizes. The int overload of Random.Range
			/// excludes its upper bound, so every enabled index can be drawn. With no enabled
			/// prize, or an empty list, it returns 0.
			/// </summary>
			public int GetRandomJackpotIndex()
			{
				int randomJackpotIndex = 0;

				List<int> enabledJackpots = new List<int>();

				for( int x = 0; x < _jackpotPrizes.Count; x++ )
				{
					if( _jackpotPrizes[ x ].isEnabled)
					{
						enabledJackpots.Add( x );
					}
				}

				if( enabledJackpots.Count > 0 )
				{
					randomJackpotIndex = enabledJackpots[ UnityEngine.Random.Range( 0, enabledJackpots.Count ) ];
				}

				return randomJackpotIndex;
			}

			/// <summary>
			/// Indexes the list with the weighted draw, so the list must not be empty.
			/// </summary>
			public Prize GetRandomPrize( ref List<Prize> prizes )
			{
				return prizes[GetRandomPrizeIndex( ref prizes )];
			}

			/// <summary>
			/// Draws a weighted index: sums all probabilities, draws a value below the total, and
			/// returns the first index whose running sum exceeds it. Example: weights 10, 30 and 60
			/// give a total of 100. A draw of 25 passes the running sum 10 and stops at 40,
			/// returning index 1. A prize with weight 0 is never picked.
			/// </summary>
			public int GetRandomPrizeIndex( ref List<Prize> prizes )
			{
				int probabilityTotal = 0;
				prizes.ForEach(
					o => {
						probabilityTotal += o.probability;
					}
				);

				// The int overload excludes the upper bound, so the draw lies in the range from 0
				// up to total minus one.
				int randomInt = UnityEngine.Random.Range (0, probabilityTotal);

				int x = 0;
				for( int i = 0; i<prizes.Count; i++ )
				{
					Prize loopPrize = prizes[i];

					x += loopPrize.probability;

					if (randomInt < x) 
					{
						return i;
					}
				}

				// Reached only when no running sum exceeds the draw; the error is logged and index
				// 0 is returned.
				Log.Error ("AD SPIN : UNABLE TO FIND PRIZE USING CONFIG VALUES", string.Empty);
				return 0;
			}

			/// <summary>
			/// Builds the displayed prize list. Slot 0 is one special prize, drawn by weight from
			/// GetSpecialPrizes and copied with its probability replaced by the configured
			/// specialPrizeProbability. All non-special prizes follow in config order. Example:
			/// special prizes Cash at weight 10 and Lives at 30, with specialPrizeProbability 100,
			/// give one weight-100 special slot holding Cash or Lives at a 1:3 ratio.
			/// </summary>
			public List<Prize> GetPrizeList (IUser user)
			{
				var prizeList = new List<Prize> ();

				// remove prizes that aren't special
				List<Prize> specialPrizes = GetSpecialPrizes (user);
				List<Prize> nonSpecialPrizes = _prizes.FindAll(
					o => {
						return !o.isSpecial;
					}
				);

				Prize specialPrize = GetRandomPrize (ref specialPrizes);
				prizeList.Add ( new Prize {
					type = specialPrize.type,
					probability = _specialPrizeProbability,
					quantity = specialPrize.quantity,
					isSpecial = true
				}
				);
				prizeList.AddRange (nonSpecialPrizes);
				return prizeList;
			}

			/// <summary>
			/// Gets the special prizes based on the feature unlock status (any locked features will be injected with a prize value based on unlocked features).
			/// </summary>
			private List<Prize> GetSpecialPrizes(IUser user)
			{
				// Works on a new list holding the special prize objects from _prizes, so the
				// removals below do not change _prizes.
				var specialPrizes = new List<Prize>( _prizes.FindAll(
					o =>
					{
						return o.isSpecial;
					}
				));

				var lockedPrizes = new List<Prize>();
				var unlockedPrizes = new List<Prize>();

				// Cash, Lives and card rewards pass through unchanged. Every other special type is
				// mapped to a boost and sorted into locked or unlocked, depending on whether the
				// user's progress marker for that boost is set.
				specialPrizes.ForEach( o =>
				{
					// do not handle these prizes
					if( o.type != RewardId.Cash && o.type != RewardId.Lives && !o.type.IsCard() )
					{
						string progressMarker = ProgressMarkerHelper.GetMarkerForBoostUnlocked( ToBoostType(o.type) );

						if( user.progressMarkers.IsSet( progressMarker ) ) 
						{
							unlockedPrizes.Add( o );
						} 
						else 
						{
							lockedPrizes.Add( o );
						}
					}
				});

				// remove all locked prizes
				lockedPrizes.ForEach(o =>
				{
					// Removal is by reference, so each locked prize object leaves the working list
					// once.
					specialPrizes.Remove( o );
				});

				// try to replace the locked prizes with an unlocked prize
				if( unlockedPrizes.Count > 0 ) 
				{
					// NOTE: for our current test feature we will replace any locked prize with any unlocked prize
					// this code would need to be updated to fit the needs of more complex use cases
					// you would need to use the lockedPrize to determine what to replace it with. 
					lockedPrizes.ForEach(lockedPrize => 
					{
						// Each locked slot gets an independently drawn unlocked type but keeps its
						// own probability and quantity. Replacements are appended, so they follow
						// the kept prizes; with nothing unlocked, locked prizes are simply
						// dropped. Example: Cash, a locked Doomlivery and an unlocked Spheroboom
						// become Cash, Spheroboom, then a Spheroboom carrying Doomlivery's weight
						// and quantity.
						var replacingPrize = unlockedPrizes[ UnityEngine.Random.Range( 0, unlockedPrizes.Count ) ];

						var newPrize = new Prize
						{
							type = replacingPrize.type,
							probability = lockedPrize.probability,
							quantity = lockedPrize.quantity,
							isSpecial = true
						};

						specialPrizes.Add ( newPrize );
					});
				}

				return specialPrizes;
			}

			/// <summary>
			/// Maps the three boost rewards to their boost types. Any other type logs an error and
			/// falls back to SuperDroneBulletBombRainbow, so its unlock check then uses that
			/// boost's marker.
			/// </summary>
			private BoostType ToBoostType (RewardId type)
			{
				switch( type )
				{
					case RewardId.Doomlivery:
					return BoostType.SuperDroneDelivery;
					case RewardId.FishyMeal:
					return BoostType.SuperDroneBulletBombRainbow;
					case RewardId.Spheroboom:
					return BoostType.TileClear;
				}

				Log.ErrorFormat( "ADSPIN : UNSUPPORTED CONVERT TO BOOSTTYPE - {0}", type );
				return BoostType.SuperDroneBulletBombRainbow;
			}

			public enum ItemValue
			{
				Low,
				High,
				VeryHigh
			}

			/// <summary>
			/// Shared by AdSpin and DiamondWheel. Each reader fills only the fields it uses and
			/// leaves the rest at their default values.
			/// </summary>
			public class Prize
			{
				public RewardId type;
				public bool isSpecial;
				public int quantity;
				public int probability;
				//this only applies to the diamond wheel version
				public ItemValue itemValue;

				//NOTE: please keep this as public field so it can be saved pof
				// used for withdrawing jackpot prizes based on what level has been reached
				public bool isEnabled;
				/// <summary>
				/// A global level index, converted with LevelDataProvider.CalculateWorldLevelPair
				/// before it is compared with a world/level pair.
				/// </summary>
				public int minimumLevel;
			}
		}

		/// <summary>
		/// Diamond Wheel: this is a clone of ad wheel with new functionality just for the diamond wheel.
		/// Please do not add changes to the original ad spin class.
		/// </summary>
		public class DiamondWheel : IUpdateable
		{
			private const string PRIZES_KEY = "prizes";
			private const string PRIZE_TYPE_KEY = "type";
			private const string PRIZE_QUANTITY_KEY = "quantity";
			private const string PRIZE_VALUE_KEY = "value";
			private const string UNLOCKED_KEY = "unlockedAtGlobalLevel";
			private const string SPECIAL_PROBABILITY_KEY = "specialPrizeProbability";
			private const string DEFAULT_END_DATE_KEY = "diamondWheelDefaultEndDate";
			private const string DEFAULT_USER_SPEND_PRICE = "diamondWheelDefaultUserPrice";
			private const string PRIZE_RESULTS_KEY = "prizeResultsOrder";
			private const string SPIN_PRICE_KEY = "spinPrice";
			private const string DIAMOND_WHEEL_ENABLED_KEY = "diamondWheelEnabled";
			private const string JACKPOT_NUMBER_OF_SPINS = "jackpotNumberOfSpins";
			private const string JACKPOT_PRIZES_KEY = "jackpotPrizes";
			private const string JACKPOT_IS_ENABLED_KEY = "isEnabled";
			private const string MINIMUM_LEVEL_KEY = "minimumLevel";

			/// <summary>
			/// Year/month/day and hour:minute followed by a zone designator; ParseDateTime supplies
			/// the zone by appending Z.
			/// </summary>
			public const string DATE_TIME_FORMAT_STRING = "yyyy/M/d H:mK";

			/// <summary>
			/// Defaults used until the first Update. The end date starts at DateTime.MinValue, the
			/// spin price at 0 and the enabled flag at false.
			/// </summary>
			private int _unlockedAtGlobalLevel  = 31;
			private int _specialPrizeProbability = 35;
			private List<AdSpin.Prize> _prizes;
			private List<AdSpin.Prize> _jackpotPrizes;
			private DateTime _diamondViewDefaultEndDate;
			private int _spinPrice;
			private bool _diamondWheelEnabled;
			private float _defaultUserSpendPrice = 4.99f;
			private List<AdSpin.ItemValue> _prizeResults;
			private int _jackpotNumberofSpins = 5;

			public int unlockedAtGlobalLevel
			{
				get
				{
					return _unlockedAtGlobalLevel;
				}
			}

			public DateTime diamondViewDefaultEndDate
			{
				get
				{
					return _diamondViewDefaultEndDate;
				}
			}

			public float defaultUserSpendPrice
			{
				get
				{
					return _defaultUserSpendPrice;
				}
			}

			/// <summary>
			/// One item value per character of prizeResultsOrder, in the same order.
			/// </summary>
			public List<AdSpin.ItemValue> prizeResults
			{
				get
				{
					return _prizeResults;
				}
			}

			public List<AdSpin.Prize> prizes 
			{
				get 
				{
					return _prizes;
				}
			}

			public List<AdSpin.Prize> jackpotPrizes 
			{
				get 
				{
					return _jackpotPrizes;
				}
			}

			public int specialPrizeProbability 
			{
				get 
				{
					return _specialPrizeProbability;
				}
			}

			public int spinPrice 
			{
				get 
				{
					return _spinPrice;
				}
			}

			public bool diamondWheelEnabled 
			{
				get 
				{
					return _diamondWheelEnabled;
				}
			}
			public int jackpotNumberofSpins
			{
				get 
				{
					return _jackpotNumberofSpins;
				}
			}

			/// <summary>
			/// Every scalar is read without a fallback, so the field defaults apply only until the
			/// first Update. A malformed end date makes ParseExact throw before the prize lists are
			/// rebuilt. prizeResultsOrder is converted one character at a time, e.g. "lhl" becomes
			/// Low, High, Low. Regular prizes carry an itemValue instead of a weight. Jackpot
			/// quantities are multiplied by 60 on load, so a configured 3 is stored as 180.
			/// </summary>
			public void Update(JSONNode data)
			{
				_unlockedAtGlobalLevel = data.GetInt(UNLOCKED_KEY);
				_spinPrice = data.GetInt(SPIN_PRICE_KEY);
				_specialPrizeProbability = data.GetInt(SPECIAL_PROBABILITY_KEY);
				_diamondViewDefaultEndDate = ParseDateTime(data.GetString(DEFAULT_END_DATE_KEY));
				_defaultUserSpendPrice = data.GetFloat(DEFAULT_USER_SPEND_PRICE);

				_diamondWheelEnabled = data.GetBoolean(DIAMOND_WHEEL_ENABLED_KEY);
				_jackpotNumberofSpins = data.GetInt(JACKPOT_NUMBER_OF_SPINS);

				string resultsOrder = data.GetString(PRIZE_RESULTS_KEY);
				_prizeResults = new List<AdSpin.ItemValue>();
				for (int i = 0; i < resultsOrder.Length; i++)
				{
					_prizeResults.Add(GetItemValueFromString(resultsOrder[i].ToString()));
				}

				var prizeList = data.GetCollection(PRIZES_KEY);
				_prizes = new List<AdSpin.Prize>();

				foreach (var node in prizeList) 
				{
					_prizes.Add(
						new AdSpin.Prize 
						{
							type = EnumUtils.ParseEnum<RewardId> (node.GetString (PRIZE_TYPE_KEY)),
							quantity = node.GetInt (PRIZE_QUANTITY_KEY),
							itemValue = GetItemValueFromString(node.GetString (PRIZE_VALUE_KEY)),
						}
					);
				}

				var jackpotList = data.GetCollection(JACKPOT_PRIZES_KEY);
				_jackpotPrizes = new List<AdSpin.Prize> ();

				foreach (var node in jackpotList) 
				{
					var prizeInfo = new AdSpin.Prize 
					{
						type = EnumUtils.ParseEnum<RewardId> (node.GetString (PRIZE_TYPE_KEY)),
						quantity = (node.GetInt (PRIZE_QUANTITY_KEY) * 60),
						isEnabled = node.GetBoolean (JACKPOT_IS_ENABLED_KEY, true),
						minimumLevel = node.GetInt (MINIMUM_LEVEL_KEY)
					};
					_jackpotPrizes.Add(prizeInfo);
				}
			}

			/// <summary>
			/// Only disables prizes above the current level and never re-enables them; the rebuild
			/// in Update restores the configured flags.
			/// </summary>
			public void UpdateJackpotPrizesBasedOnLevel(WorldLevelPair currentLevel)
			{
				foreach (var currentPrize in _jackpotPrizes) 
				{
					if(LevelDataProvider.CalculateWorldLevelPair(currentPrize.minimumLevel) > currentLevel)
					{
						currentPrize.isEnabled = false;
					}
				}
			}

			/// <summary>
			/// Picks uniformly among prizes of the requested value and returns that prize's
			/// position in the full list, via IndexOf on the chosen object. When no prize has that
			/// value, an error is logged and the draw falls back to all prizes. An empty prize list
			/// leaves nothing to index.
			/// </summary>
			public int GetRandomPrizeIndexFromValue( AdSpin.ItemValue itemValue ) 
			{
				List<AdSpin.Prize> itemValuePrizes = _prizes.FindAll(
					o => 
					{
						return o.itemValue == itemValue;
					}
				);

				if( itemValuePrizes.Count < 1 )
				{
					itemValuePrizes = _prizes;
					Log.Error ("DIAMOND SPIN : UNABLE TO FIND PRIZE USING CONFIG VALUES", string.Empty);
				}
				
				return _prizes.IndexOf( itemValuePrizes[ UnityEngine.Random.Range( 0, itemValuePrizes.Count ) ] );
			}

			/// <summary>
			/// Returns null for a negative or out-of-range index.
			/// </summary>
			public AdSpin.Prize GetJackpotPrizeFromIndex(int index)
			{
				AdSpin.Prize jackpotPrize = null;

				if( index < _jackpotPrizes.Count && index >= 0)
				{
					jackpotPrize = _jackpotPrizes[ index ];
				}

				return jackpotPrize;
			}

			/// <summary>
			/// Uniform choice among enabled jackpot prizes, returning 0 when none is enabled or the
			/// list is empty.
			/// </summary>
			public int GetRandomJackpotIndex()
			{
				int randomJackpotIndex = 0;

				List<int> enabledJackpots = new List<int>();

				for( int x = 0; x < _jackpotPrizes.Count; x++ )
				{
					if( _jackpotPrizes[ x ].isEnabled)
					{
						enabledJackpots.Add( x );
					}
				}

				if( enabledJackpots.Count > 0 )
				{
					randomJackpotIndex = enabledJackpots[ UnityEngine.Random.Range( 0, enabledJackpots.Count ) ];
				}

				return randomJackpotIndex;
			}

			/// <summary>
			/// Parses a UTC date time string into a System.DateTime.
			/// </summary>
			/// <returns>The datetime that was parsed.</returns>
			/// <param name="dateTimeString">Date time string.</param>
			private DateTime ParseDateTime(string dateTimeString)
			{
				// Appending Z lets the K specifier read the text as UTC. ParseExact then returns
				// local time, which ToUniversalTime converts back to UTC. Text that does not match
				// the format throws FormatException.
				return DateTime.ParseExact(dateTimeString + "Z", DATE_TIME_FORMAT_STRING, CultureInfo.InvariantCulture).ToUniversalTime();
			}

			/// <summary>
			/// Converts the string of a valid result value into an item value enum.
			/// </summary>
			/// <returns>The item value from string.</returns>
			/// <param name="valueString">Letter string. 'l', 'h' or 'vh'.</param>
			private AdSpin.ItemValue GetItemValueFromString(string valueString) 
			{
				// Matching ignores case, so "VH" also gives VeryHigh. Unknown strings, the empty
				// string included, fall back to High.
				AdSpin.ItemValue itemValue = AdSpin.ItemValue.High;
				switch (valueString.ToLower()) 
				{
					case "l":
						itemValue = AdSpin.ItemValue.Low;
						break;
					case "h":
						itemValue = AdSpin.ItemValue.High;
						break;
					case "vh":
						itemValue = AdSpin.ItemValue.VeryHigh;
						break;
				}
				return itemValue;
			}
		}

		public class DeepLinks : IUpdateable
		{
			public enum Action
			{
				None,
				UnlimitedLives,
				Currency
			}

			public class Entry
			{
				private const string CODE_KEY = "code";
				private const string ACTION_KEY = "action";
				private const string QUANTITY_KEY = "quantity";

				public string code { get; set; }
				public Action action { get; set; }
				public int quantity { get; set; }

				public void Update(JSONNode data)
				{
					code = data.GetString (CODE_KEY, string.Empty);
					// The action is parsed by name and defaults to None when the key is missing.
					action = EnumUtils.ParseEnum<Action> (data.GetString (ACTION_KEY, Action.None.ToString ()));
					quantity = data.GetInt (QUANTITY_KEY);
				}
			}

			public DeepLinks ()
			{
				entries = new List<Entry> ();
			}

			public List<Entry> entries { get; set; }

			/// <summary>
			/// Rebuilds the list from the object's values; the object keys themselves are ignored.
			/// </summary>
			public void Update (JSONNode data)
			{
				entries.Clear ();

				foreach (var item in data.AsDictionary()) {
					var entry = new Entry ();
					entry.Update (item.Value);
					entries.Add (entry);
				}
			}

			/// <summary>
			/// Linear search returning the first entry whose code equals the argument under
			/// ordinal, case-sensitive comparison. Later entries with a duplicate code are never
			/// returned, and null comes back when no entry matches.
			/// </summary>
			public Entry GetEntry (string code)
			{
				Entry entry = null;
				foreach (var el in entries) {
					if (el.code == code) {
						entry = el;
						break;
					}
				}
				return entry;
			}
		}

		public DeepLinks deepLinks { get; private set; }

		/// <summary>
		/// Receives no defaults at construction, so all four values are 0 until Update runs.
		/// </summary>
		public class FacebookLogin
		{
			private const string AFTER_LEVEL_KEY = "afterLevel";
			private const string REPEAT_AMOUNT_KEY = "repeatAmount";
			private const string REPEAT_LEVEL_INTERVAL_KEY = "repeatLevelInterval";
			private const string CURRENCY_REWARD_KEY = "currencyReward";

			public int afterLevel { get; set; }
			public int repeatLevelInterval { get; set; }
			public int repeatAmount { get; set; }
			public int currencyReward { get; set; }

			/// <summary>
			/// Missing keys fall back to fixed literals (30, 10, 3 and 100), not to the current
			/// values, so a config lacking a key resets it to the literal.
			/// </summary>
			public void Update (JSONNode data)
			{
				afterLevel = data.GetInt (AFTER_LEVEL_KEY, 30);
				repeatLevelInterval = data.GetInt (REPEAT_LEVEL_INTERVAL_KEY, 10);
				repeatAmount = data.GetInt (REPEAT_AMOUNT_KEY, 3);
				currencyReward = data.GetInt (CURRENCY_REWARD_KEY, 100);
			}
		}

		public FacebookLogin facebookLogin { get; private set; }

		#endregion

		#region IUpdateable implementation

		public int comboMinLength { get; set; }
		public int comboBulletLength { get; set; }
		public int comboBombLength { get; set; }
		public int comboRainbowLength { get; set; }

		public int scoreComboItem { get; set; }
		public int scoreItem { get; set; }
		public int scoreBullet { get; set; }
		public int scoreBomb { get; set; }
		public int scoreRainbow { get; set; }
		public int scoreObstacleLayer { get; set; }
		public int scoreObjectiveLayer { get; set; }
		public float scoreUltraModifier { get; set; }

		public float lastHurrahPlacingScoreMultiplier { get; private set; }
		public float lastHurrahFireworkScoreMultiplier { get; private set; }

		public int companionChargeScore { get; private set; }
		public float completionPercentageAlmost { get; set; }
		public int companionBaseCharge { get; set; }
		public WorldLevelPair companionNotCancelableUntil { get; set; }
		public int companionReminderArrowMovesAmount { get; set; }

		public string urlAppStore { get; set; }
		public string urlPlayStore { get; set; }
		public string urlHockeyIOS { get; set; }
		public string urlHockeyAndroid { get; set; }
		public string rateUsURL { get; set; }

		public int movesLeftWarning { get; set; }
		public int showRateUsAfterLevel { get; set; }
		public int minimumRoundsToShowRateUs { get; set; }
		public int rateUsReminderAfterNumberOfLevels { get; set; }
		public int crashFreeSessionsNeededForRateUs { get; private set; }

		public int bombExplosions { get; set; }
		public bool bombDestroysAllLayers { get; set; }

		public int requestBlockDurationLives { get; set; }
		public int requestBlockDurationSocial { get; set; }

		public int boostSpeedupTime { get; set; }

		public int livesRefillTimeSeconds { get; set; }
		public int maxLives { get; set; }

		public float acsWeightMatchable { get; set; }
		public float acsWeightSwappable { get; set; }

		public int snakeMaxSteps { get; set; }

		public bool showBoostUnlockedPopup { get; set; }

		public int hailstormHitCount { get; set; }

		public int superDroneDeliveryBoostAmount { get; set; }

		public float bossMoveDelay { get; set; }

		public int normalDronesAttackValue { get; set; }
		public int attackDronesAttackValue { get; set; }
		public int colorComboAttackValue { get; set; }

		public int cascadeMessageThreshold { get; set; }

		public WorldLevelPair socialIdentityPrompt { get; set; }

		public float readerThreshold { get; set; }

		public float toolTipAutoHideDelay { get; private set; }
		public int probabilityForCharacterCelebrationOnCascade { get; private set; }

		public List<string> videoAdsDeviceBlacklist { get; private set; }

		public WorldLevelPair interstitialsStartingWorldLevel { get; private set; }
		public int delayBetweenInterstitialsMinutes { get; private set; }

		public float noNotificationFromHour { get; private set; }
		public float noNotificationToHour { get; private set; }

		public int maxNibblonianCount { get; private set; }

		public float shotgunBulletProbability { get; private set; }

		public int converterBulletWeight { get; private set; }
		public int converterBombWeight { get; private set; }
		public int converterRainbowWeight { get; private set; }

		public bool starterPackOnExtraMovesScreen{ get; private set; }

		public float startScreenCollectionShowDuration { get; private set; }


		public bool enableCrosslinking { get; private set; }
		public int crosslinkingABTestDivider { get; private set; }

		public int dailyBucksPopupLevel { get; private set; }

		public class ReaderDetection
		{
			public int startLevel { get; set; }
			public int tapCount { get; set; }
			public float tapDelayThreshold { get; set; }
			public int minLevel { get; set;}
		}
		public ReaderDetection readerDetection { get; private set; }

		/// <summary>
		/// Applies the root config node. Combo lengths, scores, URLs, the bomb, request-block and
		/// boost values, movesLeftWarning, startScreenCollectionShowDuration and
		/// dailyBucksPopupLevel are read without a fallback. Most later keys fall back to their
		/// current value.
		/// </summary>
		public void Update( JSONNode data )
		{
			comboMinLength = data.GetInt("comboMinLength");
			comboBulletLength = data.GetInt("comboBulletLength");
			comboBombLength = data.GetInt("comboBombLength");
			comboRainbowLength = data.GetInt("comboRainbowLength");

			// Besides the item scores, the lastHurrah multipliers and companionChargeScore also
			// come from this nested node. completionPercentageAlmost and the other companion
			// values come from the root.
			JSONNode scores = data.GetNode("scores");
			scoreComboItem = scores.GetInt ("scoreComboItem");
			scoreItem = scores.GetInt("scoreItem");
			scoreBullet = scores.GetInt("scoreBullet");
			scoreBomb = scores.GetInt("scoreBomb");
			scoreRainbow = scores.GetInt("scoreRainbow");
			scoreObstacleLayer = scores.GetInt("scoreObstacleLayer");
			scoreObjectiveLayer = scores.GetInt("scoreObjectiveLayer");
			scoreUltraModifier = scores.GetFloat("scoreUltraModifier");
			lastHurrahPlacingScoreMultiplier = scores.GetFloat ("lastHurrahPlacingScoreMultiplier");
			lastHurrahFireworkScoreMultiplier = scores.GetFloat ("lastHurrahFireworkScoreMultiplier");
			companionChargeScore = scores.GetInt("companionChargeScore");
			completionPercentageAlmost = data.GetFloat ("completionPercentageAlmost");
			companionBaseCharge = data.GetInt("companionBaseCharge");
			// Updates the pair created in the constructor in place, using the one-argument
			// overload.
			companionNotCancelableUntil.Update(data.GetNode("companionNotCancelableUntil"));
			companionReminderArrowMovesAmount = data.GetInt ("companionReminderArrowMovesAmount");

			JSONNode urls = data.GetNode("urls");
			urlAppStore = urls.GetString("urlAppStore");
			urlPlayStore = urls.GetString("urlPlayStore");
			urlHockeyIOS = urls.GetString("urlHockeyIOS");
			urlHockeyAndroid = urls.GetString("urlHockeyAndroid");
			rateUsURL = urls.GetString("rateUsURLAndroid");

			movesLeftWarning = data.GetInt("movesLeftWarning");

			// These rate-us values keep their constructor defaults when their keys are absent.
			showRateUsAfterLevel = data.GetInt ("showRateUsAfterLevel", showRateUsAfterLevel);
			minimumRoundsToShowRateUs = data.GetInt ("minimumRoundsToShowRateUs", minimumRoundsToShowRateUs);
			rateUsReminderAfterNumberOfLevels = data.GetInt ("rateUsReminderAfterNumberOfLevels", rateUsReminderAfterNumberOfLevels);
			crashFreeSessionsNeededForRateUs = data.GetInt ("crashFreeSessionsNeededForRateUs", crashFreeSessionsNeededForRateUs);

			bombExplosions = data.GetInt("bombExplosions");

			bombDestroysAllLayers = data.GetBoolean("bombDestroysAllLayers");

			requestBlockDurationLives = data.GetInt("requestBlockDurationLives");
			requestBlockDurationSocial = data.GetInt("requestBlockDurationSocial");

			boostSpeedupTime = data.GetInt("boostSpeedupTime");

			livesRefillTimeSeconds = data.GetInt( "livesRefillTimeSeconds", livesRefillTimeSeconds);
			maxLives = data.GetInt( "maxLives", maxLives);

			acsWeightMatchable = data.GetFloat ("acsWeightMatchable", acsWeightMatchable);
			acsWeightSwappable = data.GetFloat ("acsWeightSwappable", acsWeightSwappable);

			snakeMaxSteps = data.GetInt( "snakeMaxSteps", snakeMaxSteps );

			showBoostUnlockedPopup = data.GetBoolean( "showBoostUnlockedPopup", showBoostUnlockedPopup );

			hailstormHitCount = data.GetInt( "hailstormHitCount", hailstormHitCount );
			superDroneDeliveryBoostAmount = data.GetInt( "superDroneDeliveryBoostAmount", superDroneDeliveryBoostAmount );
			
			bossMoveDelay = data.GetFloat( "bossMoveDelay", bossMoveDelay );
			
			normalDronesAttackValue = data.GetInt( "normalDronesAttackValue", normalDronesAttackValue );
			attackDronesAttackValue = data.GetInt( "attackDronesAttackValue", attackDronesAttackValue );
			colorComboAttackValue = data.GetInt( "colorComboAttackValue", colorComboAttackValue );

			cascadeMessageThreshold = data.GetInt( "cascadeMessageThreshold", cascadeMessageThreshold );
			socialIdentityPrompt.Update (data.GetNode("socialIdentityPrompt"), socialIdentityPrompt);

			readerThreshold = data.GetFloat( "readerThreshold", readerThreshold );

			toolTipAutoHideDelay = data.GetFloat( "toolTipAutoHideDelay", toolTipAutoHideDelay );

			probabilityForCharacterCelebrationOnCascade = data.GetInt( "probabilityForCharacterCelebrationOnCascade", probabilityForCharacterCelebrationOnCascade );

			// The list is cleared first, so it holds exactly the configured models. When the
			// collection is absent it stays empty instead of keeping earlier entries.
			videoAdsDeviceBlacklist.Clear();
			var deviceBlacklist = data.GetCollection("videoAdsDeviceBlacklist");
			if(deviceBlacklist != null) {
				foreach (var model in deviceBlacklist) {
					videoAdsDeviceBlacklist.Add(model.AsString());
				}
			}

			interstitialsStartingWorldLevel.Update(data.GetNode("interstitialsStartingWorldLevel"), interstitialsStartingWorldLevel);
			delayBetweenInterstitialsMinutes =  data.GetInt( "delayBetweenInterstitialsMinutes", delayBetweenInterstitialsMinutes );

			noNotificationFromHour = data.GetFloat( "noNotificationFromHour", noNotificationFromHour );
			noNotificationToHour = data.GetFloat( "noNotificationToHour", noNotificationToHour );

			maxNibblonianCount = data.GetInt( "maxNibblonianCount", maxNibblonianCount );
			
			// Only three reader-detection values are refreshed, each falling back to its current
			// value.
			JSONNode readerDetectionData = data.GetNode("readerDetection");
			readerDetection.tapCount = readerDetectionData.GetInt( "tapCount", readerDetection.tapCount );
			readerDetection.tapDelayThreshold = readerDetectionData.GetFloat( "tapDelayThreshold", readerDetection.tapDelayThreshold );
			readerDetection.minLevel = readerDetectionData.GetInt( "minLevel", readerDetection.minLevel );

			shotgunBulletProbability = data.GetFloat( "shotgunBulletProbability", shotgunBulletProbability );

			converterBulletWeight = data.GetInt( "converterBulletWeight", converterBulletWeight );
			converterBombWeight = data.GetInt( "converterBombWeight", converterBombWeight );
			converterRainbowWeight = data.GetInt( "converterRainbowWeight", converterRainbowWeight );

			starterPackOnExtraMovesScreen = data.GetBoolean( "starterPackOnExtraMovesScreen", starterPackOnExtraMovesScreen );

			startScreenCollectionShowDuration = data.GetFloat( "startScreenCollectionShowDuration" );

			// facebookLogin is the only nested section refreshed here; view, smartRefill,
			// releaseDates and the other sections each have their own Update.
			facebookLogin.Update(data.GetNode("facebookLogin"));

			enableCrosslinking = data.GetBoolean("enableCrosslinking", enableCrosslinking);
			crosslinkingABTestDivider = data.GetInt("crosslinkingABTestDivider", crosslinkingABTestDivider);

			dailyBucksPopupLevel = data.GetInt ("dailyBucksPopupLevel");
		}
		#endregion
	}
}
