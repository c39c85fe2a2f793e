/*
 * Declares the game configuration, which is refreshed from JSON through IUpdateable.Update.
 * Grouped settings come first as nested Settings types, then flat values for combos, scoring, the
 * companion, store links, rate-us prompts, lives, drones, ads, notifications and converter
 * weights. Many members also have setters, so a value can be changed after loading as well as
 * through Update.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ISettings : IUpdateable
	{
		Settings.View view { get;}
		Settings.AdaptiveDifficulty adaptiveDifficulty { get;}
		Settings.SmartRefill smartRefill { get;}
		Settings.ReleaseDates releaseDates { get;}
		Settings.Progressive progressive { get;}
		Settings.ABTests abTests { get;}
		Settings.Twitcher twitcher{ get;}
		Settings.AdSpin adSpin { get; }
		Settings.DiamondWheel diamondWheel { get; }
		Settings.DeepLinks deepLinks { get; }
		Settings.FacebookLogin facebookLogin { get; }


		/// <summary>
		/// Combo thresholds are integer lengths, one for the minimum match and one for each special
		/// piece.
		/// </summary>
		int comboMinLength { get;}
		int comboBulletLength { get;}
		int comboBombLength { get;}
		int comboRainbowLength { get;}

		int scoreComboItem { get;}
		int scoreItem { get;}
		int scoreBullet { get;}
		int scoreBomb { get;}
		int scoreRainbow { get;}
		int scoreObstacleLayer { get;}
		int scoreObjectiveLayer { get;}
		/// <summary>
		/// The per-item scores are integers but these modifiers are floats, so code that combines
		/// them has to decide where to round.
		/// </summary>
		float scoreUltraModifier { get;}
		float lastHurrahPlacingScoreMultiplier { get;}
		float lastHurrahFireworkScoreMultiplier { get;}

		int companionChargeScore { get;}

		float completionPercentageAlmost { set; get; }

		int companionBaseCharge { set; get; }
		/// <summary>
		/// Stored as a world-level pair, so comparing it against progress means checking both the
		/// world and the level.
		/// </summary>
		WorldLevelPair companionNotCancelableUntil { set; get; }
		int companionReminderArrowMovesAmount { set;get;}

		string urlAppStore { set; get; }
		string urlPlayStore { set; get; }
		string urlHockeyIOS { set;get;}
		string urlHockeyAndroid { set;get;}


		int movesLeftWarning { set;get;}

		int showRateUsAfterLevel { set;get;}
		int minimumRoundsToShowRateUs { set;get;}
		string rateUsURL{ set; get;}
		int rateUsReminderAfterNumberOfLevels { set;get;}
		/// <summary>
		/// Unlike the other rate-us values above, this one has only a getter.
		/// </summary>
		int crashFreeSessionsNeededForRateUs { get;}

		int bombExplosions{ set;get;}
		bool bombDestroysAllLayers{ set;get;}
		int requestBlockDurationLives{ set;get;}
		int requestBlockDurationSocial{ set;get;}

		int boostSpeedupTime { set; get; }

		int livesRefillTimeSeconds { set; get; }
		int maxLives { set; get; }

		float acsWeightMatchable { set; get; }
		float acsWeightSwappable { set; get; }

		int snakeMaxSteps { set; get; }
		bool showBoostUnlockedPopup { set; get; }

		int hailstormHitCount { set; get; }

		int superDroneDeliveryBoostAmount { set; get; }
		float bossMoveDelay { set; get; }
		int normalDronesAttackValue { set; get;}
		int attackDronesAttackValue { set; get; }
		int colorComboAttackValue { set; get; }

		int cascadeMessageThreshold { set; get; }

		WorldLevelPair socialIdentityPrompt {set;get;}
		float readerThreshold { set; get; }

		float toolTipAutoHideDelay {get;}

		int probabilityForCharacterCelebrationOnCascade {get;}

		List<string> videoAdsDeviceBlacklist {get;}

		WorldLevelPair interstitialsStartingWorldLevel { get; }
		int delayBetweenInterstitialsMinutes { get; }

		/// <summary>
		/// Both hours are floats, so a window boundary can fall partway through an hour.
		/// </summary>
		float noNotificationFromHour { get; }
		float noNotificationToHour { get; }

		int maxNibblonianCount { get; }

		Settings.ReaderDetection readerDetection { get; }

		float shotgunBulletProbability { get; }

		/// <summary>
		/// The three converter outcomes each get an integer weight rather than a probability,
		/// unlike shotgunBulletProbability.
		/// </summary>
		int converterBulletWeight { get; }
		int converterBombWeight { get; }
		int converterRainbowWeight { get; }

		bool starterPackOnExtraMovesScreen { get; }

		float startScreenCollectionShowDuration { get; }

		bool enableCrosslinking { get; }
		int crosslinkingABTestDivider { get; }

		int dailyBucksPopupLevel { get; }
	}
}
