/*
 * Declares the player profile on top of IUserBase: currency, lives and timers, spin wheel
 * progress, unlimited boosts for each type, option toggles, rate-us and Facebook prompt counters,
 * offers, events, collections and ships. It loads from and exports to JSON in a local form and a
 * network form. It also gives star totals, world mastery and crash history.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;


namespace Alsanor.Futurama
{
	public interface IUser : IUserBase
	{
		Int32 currency { get; set; }
		bool didStartLevel { get; set; }
		Int32 lives { get; set; }
		/// <summary>
		/// Times here are stored as Int32 rather than DateTime, so every reader and writer has to
		/// use the same integer time base.
		/// </summary>
		Int32 nextLifeAt { get; set; }
		Int32 nextAdSpinAt { get; set; }
		Int32 diamondWheelRewardIndex { get; set; }
		Int32 numberOfDiamondSpins { get; set; }
		Int32 numberOfAdSpins { get; set; }
		Int32 diamondJackpotRewardIndex { get; set; }
		Int32 adSpinJackpotRewardIndex { get; set; }
		Boolean boughtCurrencySuccessful { get; set; }
		Boolean hasUsedAdSpin { get; set; }
		Boolean hasUsedCashSpin { get; set; }
		Int32 unlimitedLivesEnd { get; set; }
		/// <summary>
		/// Three dictionaries keyed by BoostType hold, for each boost, whether it is active, its
		/// end time and its previous time.
		/// </summary>
		Dictionary<BoostType, bool> unlimitedBoostActive { get; set; }
		Dictionary<BoostType, Int32> unlimitedBoostEndTimes { get; set; }
		Dictionary<BoostType, Int32> unlimitedBoostPreviousTimes { get; set; }
		Int32 unlimitedLivesLast { get; set; }
		Int32 lastMatchAt { get; set; }
		Boolean hasReceivedInitialCurrency { get; set; }
		Boolean hasSound { get; set; }
		Boolean hasMusic { get; set; }
		Boolean hasDownloadWIFIOnly { get; set; }
		Boolean hasLowPowerMode { get; set; }
		Boolean hasFullLivesNotification { get; set; }
		Boolean hasReminderNotifications { get; set; }
		Boolean hasNewLevelsAvailableNotification { get; set; }
		Boolean hasTwitcherNotifications { get; set; }
		Boolean isMaxLevelNew { get; set; }
		Boolean isStarsNew { get; set; }
		String language { get; set; }
		Boolean hasStoryEnabled { get; set; }
		/// <summary>
		/// These lists are read-only properties; the Add...ToHistory methods below are the writers
		/// this interface offers.
		/// </summary>
		List<Int32> cascadeHistory { get; }
		List<Int32> movesHistory { get; }
		String ratedVersion { get; set; }
		int askToRateUsAfterLevel { get; set; }
		bool showRateUsScreen { get; set; }
		int showedFacebookLoginPopupAmount { get; set; }
		int askToFacebookLoginAfterLevel { get;  set; }
		bool recievedFacebookLoginReward { get; set; }
		bool shouldShowPostLevelWindows { get; set; }
		User.ProgressMarkers progressMarkers { get; }
		User.Events events { get; }
		User.CardOffers cardOffers { get; set; }
        Dictionary<string,int> offerHistory { get; }
        string offerPackageId { get; set; }
		string eTag { get; set; }
		Int32 starterPackUnlockTime { get; set; }
		Boolean hasBoughtStarterPack { get; set; }
		List<string> activatedDeepLinks { get; }
		User.CollectionsData collectionsData { get; }
        User.ShipData shipData { get; }

		User.DailyBucks dailyBucks { get; set; }

		void AddCascadeToHistory( int cascadeAmount );
		void AddMovesToHistory( int moveAmount );
		Boolean HasUnlockedWorld( Int32 worldIndex );
		void ResetProgressData();
		/// <summary>
		/// UpdateLocal and ExportLocal work with the local JSON form. ExportToNetwork produces a
		/// separate network form, and IUserBase.UpdateNetwork takes that form in.
		/// </summary>
		void UpdateLocal( JSONNode data );
		JSONNode ExportLocal();
		JSONNode ExportToNetwork();
		bool SetStars( int worldIndex, int levelIndex, int stars );
		int GetStars( int worldIndex, int levelIndex );
		List<int> GetStarsForWorld( int index );
		int GetTotalStarsForWorld( int worldIndex );
		Int32 GetMaxStarsForWorld( Int32 worldIndex );
		Boolean HasMasteredWorld( Int32 worldIndex );
		BoostData GetBoostData( BoostType boostType );
		bool HasCrashedRecently();
		void AddCrashHistoryEntry( bool hasCrashed );
		int GetUnlimitedLivesTimeRemaining();
		bool IsUnlimitedLivesActive();
	}
}
