//! [Injection and Signalling]
using System;
using System.Collections.Generic;
using System.IO;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using Alsanor.Utils;
using Alsanor.ThreadSafe;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Logging;
using Alsanor.Services;
using Alsanor.Services.Analytics;

namespace Alsanor.Futurama
{
  /// <summary>
  /// Command executed for initializing the user model.
  /// </summary>
  /// <remarks>
  /// If the user has been played before, the save file exists and contains a
  /// valid JSON file.
  /// Otherwise, we are creating a fresh user model with default settings.
  /// </remarks>
  public class InitUser : Command
  {
    //! [Injection and Signalling]
    // Injected data for the command.
    [Inject]
    public IUser user { get; set; }
    [Inject]
    public IUserDataService userDataService { get; set; }
    [Inject]
    public ISettings  settings { get; set; }
    [Inject]
    public IPricing  pricing { get; set; }
    [Inject]
    public IAudioService  audioService { get; set; }
    [Inject]
    public ILives  lives { get; set; }
    [Inject]
    public IBoostsConfig  boostsConfig { get; set; }
    [Inject]
    public IAssetService assetService { get; set; }
    [Inject]
    public IAchievementsService achievementsService { get; set; }
    [Inject]
    public ITrackingService  trackingService { get; set; }
    [Inject]
    public UpdateEventsSignal  updateEvents { get; set; }
    [Inject]
    public UpdateOffersSignal  updateOffers { get; set; }
    [Inject]
    public CheckToAddLivesSignal  checkToAddLives { get; set; }
    [Inject]
    public IContextView  view { get; set; }
    [Inject]
    public ICollections  collections { get; set; }

    //! [Execute]
    // This method is called every time the signal bound to the command is dispatched.
    public override void Execute()
    {
      Timer.Mark("InitUser");

      // Load the saved user user
      JSONNode  savedData = null;
      // Set whenever local data is missing or unusable. It leads to clearing the SBS request cache
      // below.
      bool shouldDeleteiCloudStore = false;
      try {
        savedData = userDataService.LoadFromDisk();
      }
      catch (Exception e) {
        Log.Error("INIT USER : LOADING USER DATA FROM DISK FAILED, EXCEPTION " + e, string.Empty);
        shouldDeleteiCloudStore = true;
      }

      // Update the local user
      if (savedData != null) {
        try {
          user.UpdateLocal(savedData);
          // Any exception from here through the life and boost checks marks the local data as
          // corrupted.
          updateEvents.Dispatch();

          // Unlimited lives are refreshed before CheckRefilledLives, which consults
          // IsUnlimitedLivesActive before deducting a life.
          CheckUnlimitedLives();
          CheckUnlimitedBoost();
          CheckRefilledLives();
        }
        catch (Exception e) {
          Log.Info("INIT USER : savedData = " + JSON.Serialize(savedData));
          Log.Info("INIT USER : EXCEPTION " + e);
          Log.Error("INIT USER : LOCAL USER DATA CORRUPTED", e.Message);
          shouldDeleteiCloudStore = true;
        }
      }
      else {
        // No saved user data, e.g. after the app has been removed/reinstalled
        Log.Assert(!File.Exists (UserInitializedFilePath ()), "INIT USER : USER INIT TAG FILE EXIST BUT USER DATA IS MISSING");
        // A user without saved data starts with full lives.
        user.lives = settings.maxLives;
        shouldDeleteiCloudStore = true;
      }

      // Clear the SBS request cache if local user data unavailable
      if (shouldDeleteiCloudStore) {
		    SBS.ClearRequestCache();

        // Warns only for a user initialized before, whose local data is now gone.
        if (File.Exists (UserInitializedFilePath ())) {
          Log.Warning("INIT USER : CLEARED SBS REQUEST CACHE");
        }
      }

      // Granted once, guarded by a flag stored on the user.
      if (!user.hasReceivedInitialCurrency) {
        user.currency += this.pricing.initialAmountCurrency;
        user.hasReceivedInitialCurrency = true;
      }

      // Written after the first init. Its presence later tells lost data apart from a first
      // install.
      SetUserInitializedTag();

      UpgradeAchievements();

      SetTargetFrameRate ();

      // Setup audio based on last used setting
      audioService.SetUserPreferences(user.hasMusic, user.hasSound);

      // Disable downloads over mobile network if user chooses WIFI
      assetService.downloadOnWIFIOnly = user.hasDownloadWIFIOnly;

      //! [Dispatch]
      // Dispatch custom or global signals if needed
      updateEvents.Dispatch();
      // Runs on both paths, so a user without saved data also gets current events and offers.
      updateOffers.Dispatch();

      Timer.MarkEnd();
    }

    private void SetUserInitializedTag() {
      if (!File.Exists (UserInitializedFilePath ())) {
        try {
          File.Create (UserInitializedFilePath ());
        } catch (Exception exc) {
          Log.ErrorFormat("INIT USER : FAILED TO CREAT USER INIT TAG FILE AT PATH {0} / EXCEPTION = {1}", UserInitializedFilePath (), exc.Message);
        }
      }
    }

    private string UserInitializedFilePath () {
      return Path.Combine (StoragePaths.SecureStoragePath, "user_initialized");
    }

    private void CheckRefilledLives() {
      // Lives are topped up first. Then a match started less than one refill period ago costs a
      // life. For example, lastMatchAt 1000 with an 1800 s refill applies until 2800.
      checkToAddLives.Dispatch ();

      // Deduct a life for a match started within the last refill period
      if (user.lastMatchAt > 0 && user.lives > 0 && (user.lastMatchAt + lives.livesRefillTimeSeconds) > ThreadSafe.Time.EpochTime()) {
        // if full lives, reset timer
        if (user.lives == lives.maxLives) {
          // At full lives the refill timer restarts from now, since the deducted life must refill.
          user.nextLifeAt = ThreadSafe.Time.EpochTime() + lives.livesRefillTimeSeconds;
        }
        // if unlimited lives active -> do not decrement lives
        if (!user.IsUnlimitedLivesActive()) {
          user.lives -= 1;
        }
        user.didStartLevel = false;

        // Saved at once so the deduction survives another restart.
        userDataService.WriteToDisk (user.ExportLocal ());
      }

      // Always cleared, so the penalty applies at most once per match.
      user.lastMatchAt = 0;
    }

    private void CheckUnlimitedLives() {
      Log.InfoFormat("INIT USER : CHECKING UNLIMITED LIVES ( LAST {0}, END {1}, NOW {2} )", user.unlimitedLivesLast, user.unlimitedLivesEnd, ThreadSafe.Time.EpochTime());
      bool hasTimeChanged = false;

      // Check if the time is out of sync
      if (IsCurrentTimeLessThanPrevious (user.unlimitedLivesLast)) {
        // A clock earlier than the last recorded check zeroes both timestamps, ending unlimited
        // lives.
        Log.Warning("INIT USER : INVALID LAST UNLIMITED LIVES - RESETTING");
        user.unlimitedLivesEnd  = 0;
        user.unlimitedLivesLast = 0;
        hasTimeChanged = true;
      }
      // Check if the unlimited lives are still active
      else if (IsCurrentTimeLessThanEnd(user.unlimitedLivesEnd)) {
        Log.InfoFormat("INIT USER : UNLIMITED LIVES ACTIVE");
        // Save end timestmap so we can extend it
        user.unlimitedLivesLast = ThreadSafe.Time.EpochTime();
        hasTimeChanged = true;
      }

      if (hasTimeChanged) {
        userDataService.WriteToDisk (user.ExportLocal ());
      }
    }

    private void CheckUnlimitedBoost() {
      bool hasTimeChanged = false;

      // Iterates a copy because values are assigned during the loop. Every key here must also
      // exist in unlimitedBoostPreviousTimes, or the indexer throws.
      foreach(KeyValuePair<BoostType, int> kvp in new List<KeyValuePair<BoostType, int>>(user.unlimitedBoostEndTimes)) {
        // Check if the time is out of sync
        if (IsCurrentTimeLessThanPrevious (user.unlimitedBoostPreviousTimes[kvp.Key])) {
          user.unlimitedBoostEndTimes[kvp.Key]      = 0;
          user.unlimitedBoostPreviousTimes[kvp.Key] = 0;
          hasTimeChanged = true;
        }
        // Check if the unlimited boost is still active
        else if (IsCurrentTimeLessThanEnd(kvp.Value)) {
          // Save end timestmap so we can extend it
          user.unlimitedBoostPreviousTimes[kvp.Key] = ThreadSafe.Time.EpochTime();
          hasTimeChanged = true;
        }
      }

      if (hasTimeChanged) {
        userDataService.WriteToDisk (user.ExportLocal ());
      }
    }

    private bool IsCurrentTimeLessThanPrevious(int previous) {
      bool hasChanged = false;

      if (ThreadSafe.Time.EpochTime() < previous) {
        hasChanged = true;
      }

      return hasChanged;
    }

    private bool IsCurrentTimeLessThanEnd(int endTime) {
      bool isLessThanEnd = false;

      if (ThreadSafe.Time.EpochTime() < endTime) {
        isLessThanEnd = true;
      }

      return isLessThanEnd;
    }

    /// <summary>
    /// Unlock past game achievements on gamecenter.
    /// </summary>
    private void UpgradeAchievements() {
      // Covers worlds 0 to highestWorldIndex-2. For example, highestWorldIndex 3 unlocks worlds 0
      // and 1, and 1 or less unlocks none.
      for (int i = 0; i < user.highestWorldIndex-1; i++) {
        achievementsService.Unlock(AchievementID.BeatenWorld(i));
        if (user.GetTotalStarsForWorld(i) >= user.GetMaxStarsForWorld(i)) {
          achievementsService.Unlock(AchievementID.MasteryWorld(i));
        }
      }
      int totalRoundsPlayed = trackingService.totalRoundsPlayed;
      // The first threshold is inclusive. The second needs 2000 rounds or more.
      if (totalRoundsPlayed >= 1729) {
        achievementsService.Unlock("<ACHIEVEMENT_ID_1>");
      }
      if (totalRoundsPlayed > 1999) {
        achievementsService.Unlock("<ACHIEVEMENT_ID_2>");
      }
    }

    private void SetTargetFrameRate() {
      // Low power mode caps the frame rate at 30 instead of 60.
      view.SetTargetFrameRate(user.hasLowPowerMode ? 30 : 60);
    }
  }
}
