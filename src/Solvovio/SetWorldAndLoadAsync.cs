/*
 * Moves the game to a given world and shows its world map, or diverts to the end-of-content or
 * content-missing screens. Execute validates the index, picks the target level and asks
 * ShouldShowContentMissing, through its signal, whether required content is absent. If nothing
 * blocks, it sets the current world and level and loads the map, either directly for the initial
 * load or behind the loading screen otherwise. The command is retained only on that final path and
 * released at the end of LoadWorld. When content is missing, the download callback dispatches this
 * signal again for the same world.
 */
namespace Alsanor.Solvovio
{
  using System;
  using UnityEngine;

  public class SetWorldAndLoadAsync : strange.extensions.command.impl.Command
  {
    #region Dependencies
    [Inject]
    public int worldIndex { get; set; }

    [Inject]
    public SetWorldAndLoadAsync.Context loadContext { get; set; }

    [Inject]
    public ILevelDataProvider levelDataProvider { get; set; }

    [Inject]
    public ManagedViewEventSignal managedViewEvent { get; set; }

    [Inject]
    public ILoadingScreenService loadingScreenService { get; set; }

    [Inject]
    public IUser user { get; set; }

    [Inject]
    public CheckWorldAssetAvailableSignal worldContentAvailable { get; set; }

    [Inject]
    public IWorldConfig worldConfig { get; set; }

    [Inject]
    public DelayedExecutionSignal delayedExecution { get; set; }

    [Inject]
    public IUIState uiState { get; set; }

    [Inject]
    public ShouldShowContentMissingSignal shouldShowContentMissing { get; set; }

    [Inject]
    public CheckForStarterPackSignal checkForStarterPack { get; set; }

    [Inject]
    public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }

    [Inject]
    public ISettings settings { get; set; }
    #endregion

    /// <summary>
    /// Passed to the content check, which limits its answer to AppUpdateRequired, Offline,
    /// RequiredContentMissing or None.
    /// </summary>
    private const bool ONLY_CHECK_REQUIRED_CONTENT = true;

    /// <summary>
    /// Backwards selects the end-of-path flight animation. Initial skips the loading screen and the
    /// view clear and runs the daily-bucks check. Initial and MetaMap both start at the user's next
    /// level in their highest world.
    /// </summary>
    public enum Context
    {
      None,
      Backwards,
      Initial,
      MetaMap
    }

    public override void Execute()
    {
      if (worldIndex < 0)
      {
        Log.Error("LOAD WORLD : SELECTED WORLD INDEX INVALID INDEX = " + worldIndex, string.Empty);
        return;
      }

      // Show EndOfContent scene if the world doesn't exist, isn't active or isn't released yet
      if (UserHasReachedEndOfContent(worldIndex))
      {
        ManagedViewEventSignal managedViewEvent_ = this.managedViewEvent;
        this.loadingScreenService.StartLoading(() => { managedViewEvent_.Dispatch("!EndOfContent"); });
        return;
      }

      var targetLevel = GetTargetLevelIndex(worldIndex);
      ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> returnValue = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
      shouldShowContentMissing.Dispatch(LevelDataProvider.CalculateGlobalLevelIndex(worldIndex, targetLevel), SetWorldAndLoadAsync.ONLY_CHECK_REQUIRED_CONTENT, returnValue);

      // The world state is left untouched here. The UI state carries the prompt and a callback
      // that reloads this world behind the loading screen once the download finishes.
      if (returnValue.value != ShouldShowContentMissing.ContentMissingPrompt.None)
      {
        uiState.contentMissing.onlyCheckRequiredContent = SetWorldAndLoadAsync.ONLY_CHECK_REQUIRED_CONTENT;
        uiState.contentMissing.globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(worldIndex, targetLevel);
        uiState.contentMissing.contentMissingPrompt = returnValue.value;

        SetWorldAndLoadAsyncSignal setWorldAndLoadAsync_ = setWorldAndLoadAsync;
        int worldIndex_ = worldIndex;
        ILoadingScreenService loadingScreenService_ = this.loadingScreenService;
        // The lambdas capture copies held in locals rather than reading the command's properties
        // when they run.
        uiState.contentMissing.onDownloadFinished = () =>
        {
          loadingScreenService_.StartLoading(() =>
          {
            setWorldAndLoadAsync_.Dispatch(worldIndex_);
          });
        };
        ManagedViewEventSignal managedViewEvent_ = this.managedViewEvent;
        this.loadingScreenService.StartLoading(() => { managedViewEvent_.Dispatch("!ContentMissing"); });
        return;
      }

      levelDataProvider.SetCurrentWorld(worldIndex);
      levelDataProvider.SetCurrentLevel(targetLevel);
      WorldMapView.FlightAnimation flightAnimation = this.GetFlightpathAnimation(targetLevel);
      // Matched by Release at the end of LoadWorld, which may run later inside the loading-screen
      // callback.
      Retain();
      if (loadContext == Context.Initial)
      {
        LoadWorld(flightAnimation);
      }
      else
      {
        loadingScreenService.StartLoading(() => LoadWorld(flightAnimation));
      }
    }

    /// <summary>
    /// Returns 0 unless the context is Initial or MetaMap and the world is the user's highest, in
    /// which case it returns the next level, capped at the world's last level. For example, with a
    /// highest level index of 4 in a 10-level world the result is 5, and with 9 it stays 9. In the
    /// end-of-content world the result is then clamped to the last released level.
    /// </summary>
    private int GetTargetLevelIndex(int world)
    {
      int targetLevel = 0;
      string worldId = this.levelDataProvider.worlds[world];

      if (this.loadContext == Context.Initial || this.loadContext == Context.MetaMap)
      {
        if (world == this.user.highestWorldIndex)
        {
          targetLevel = Math.Min(this.user.highestLevelIndex + 1, this.levelDataProvider.GetLevelIndexTable(worldId).Count - 1);
        }
      }

      if (world == this.settings.releaseDates.endOfContent.world && targetLevel > this.settings.releaseDates.endOfContent.level)
      {
        targetLevel = this.settings.releaseDates.endOfContent.level;
      }

      return targetLevel;
    }

    private bool UserHasReachedEndOfContent(int world)
    {
      // The || chain stops at the first true test, so the worldConfig and release-date checks run
      // only for an index inside the world list.
      bool result = world >= this.levelDataProvider.worlds.Count;
      result = result || !this.worldConfig.worlds[world].isActive;
      result = result || !this.settings.releaseDates.HasReleaseDatePassed(new WorldLevelPair { world = world, level = 0 });
      return result;
    }

    private WorldMapView.FlightAnimation GetFlightpathAnimation(int nextLevelIndex)
    {
      WorldMapView.FlightAnimation flightAnimation = WorldMapView.FlightAnimation.Full;
      // Backwards takes precedence, so a backwards move to level 0 still plays End rather than
      // Intro.
      if (this.loadContext == Context.Backwards)
      {
        flightAnimation = WorldMapView.FlightAnimation.End;
      }
      else if (nextLevelIndex == 0)
      {
        flightAnimation = WorldMapView.FlightAnimation.Intro;
      }
      return flightAnimation;
    }

    private void LoadWorld(WorldMapView.FlightAnimation flightAnimation)
    {
      if (this.loadContext != Context.Initial)
      {
        managedViewEvent.Dispatch("!Clear");
      }
      this.uiState.worldMap.Reset();
      this.uiState.worldMap.flightAnimation = flightAnimation;

      if (loadContext == Context.Initial)
      {
        this.checkForStarterPack.Dispatch();

        // Daily bucks claiming
        bool isTodaySimpleClaim = true;
        // Whole days since the subscription started, rounded down, so 2.5 days gives index 2.
        int dayClaimIndex = Mathf.FloorToInt((float)(Alsanor.ThreadSafe.Time.Now() - user.dailyBucks.subscriptionStart).TotalDays);
        // The popup is wanted only when that day is inside the claim array, is not yet claimed and
        // today's date is after the last claim. It is shown only while the subscription is active.
        if (dayClaimIndex >= 0 && dayClaimIndex < user.dailyBucks.claimedDays.Length)
        {
          if (!user.dailyBucks.claimedDays[dayClaimIndex])
          {
            if (Alsanor.ThreadSafe.Time.Now().Date > user.dailyBucks.lastClaim)
            {
              isTodaySimpleClaim = false;
            }
          }
        }
        uiState.dailyBucks.shouldShowClaimPopup = !isTodaySimpleClaim && user.dailyBucks.IsSubcriptionActive();
      }

      managedViewEvent.Dispatch("!ShowWorldMap");
      Release();
    }
  }
}
