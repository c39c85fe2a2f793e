/*
 * Applies one stored remote command, looked up by the injected id, to the player's state. Execute
 * switches on the command type, casts it to the matching data class and changes currency, lives,
 * boosts, cards or progress. For an unlock it marks every earlier level as completed and jumps to
 * the unlocked world. Whatever the type, the user is then saved and the command is marked
 * processed in the bucket.
 */
using System;
using UnityEngine;

namespace Alsanor.Solvovio
{
  public class ProcessSbsCommand : strange.extensions.command.impl.Command
  {
    [Inject]
    public string id { get; set; }

    [Inject]
    public ICommandBucketService commandBucketService { get; set; }

    [Inject]
    public IUser user { get; set; }

    [Inject]
    public SaveUserSignal saveUser { get; set; }

    [Inject]
    public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }

    [Inject]
    public ILevelDataProvider levelDataProvider { get; set; }

    [Inject]
    public ISettings settings { get; set; }

    [Inject]
    public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }

    [Inject]
    public ITwitcherUserFeed twitcherUserFeed { get; set; }

    [Inject]
    public InitFirstSessionSignal initFirstSession { get; set; }

    [Inject]
    public ICollections collections { get; set; }

    public override void Execute()
    {
      SbsCommandData command = commandBucketService.GetCommandById(id);

      // A type with no case here changes nothing but still falls through to the save and the
      // processed mark below.
      switch (command.type)
      {
        case SbsCommandDataType.AddCurrency:
          user.currency += (command as SbsCommandIntData.AddCurrencyData).argument;
          break;
        case SbsCommandDataType.SetCurrency:
          user.currency = (command as SbsCommandIntData.SetCurrencyData).argument;
          break;
        case SbsCommandDataType.AddLives:
          user.lives += (command as SbsCommandIntData.AddLivesData).argument;
          break;
        case SbsCommandDataType.SetLives:
          user.lives = (command as SbsCommandIntData.SetLivesData).argument;
          break;
        case SbsCommandDataType.SetCompanionChargeMultiplier:
          user.companionChargeMultiplier = (command as SbsCommandFloatData.SetCompanionChargeMultiplierData).argument;
          break;
        case SbsCommandDataType.UnlockLevel:
          {
            int globalLevelIndex = (command as SbsCommandIntData.UnlockLevelData).argument;
            // Zero and negative indexes are logged as failures and unlock nothing, but the command
            // is still marked processed.
            if (globalLevelIndex > 0)
            {
              UnlockLevel(globalLevelIndex);
            }
            else
            {
              Log.Error("PROCESS SBS COMMAND : FAILED TO PROCESS COMMAND " + command, string.Empty);
            }
          }
          break;
        case SbsCommandDataType.AddUnlimitedLives:
          // The argument is in hours and is converted to whole seconds, for example 1.5 becomes
          // 5400; the cast drops any fraction of a second.
          int seconds = (int)((command as SbsCommandFloatData.AddUnlimitedLivesData).argument * 3600);
          beginUnlimitedLives.Dispatch(seconds);
          break;
        case SbsCommandDataType.ResetPlayerProgress:
          user.ResetProgressData();
          twitcherUserFeed.Reset();
          initFirstSession.Dispatch();
          break;
        case SbsCommandDataType.AddBoosters:
          SbsCommandIntData.AddBoostersData addBoostersData = command as SbsCommandIntData.AddBoostersData;
          user.GetBoostData(addBoostersData.boostType).amount += addBoostersData.argument;
          break;
        case SbsCommandDataType.AddCard:
          SbsCommandStringData.AddCardData addCardData = command as SbsCommandStringData.AddCardData;
          // Unknown card ids are only logged, so cardsToClaim receives only ids that collections
          // accepts.
          if (collections.IsValidCardId(addCardData.argument))
          {
            user.collectionsData.cardsToClaim.Add(addCardData.argument);
          }
          else
          {
            Log.ErrorFormat("PROCESS SBS COMMAND : FAILED TO PROCESS ADD CARD COMMAND -> UNKOWN CARD ID = {0}", addCardData.argument);
          }
          break;
      }

      bool sync = false;
      saveUser.Dispatch(sync);
      // The command is marked processed after the save is dispatched, including after failed
      // unlocks and card ids that were rejected.
      commandBucketService.MarkAsProcessed(command.id, true);
    }

    /// <summary>
    /// Unlocks levels only if the target lies strictly before the configured end of content.
    /// Otherwise it logs and changes nothing.
    /// </summary>
    void UnlockLevel(int globalLevelIndex)
    {
      // Convert from globalLevelIndex to world level tuple
      int world = LevelDataProvider.CalculateWorldIndex(globalLevelIndex);
      int level = LevelDataProvider.CalculateLocalLevelIndex(globalLevelIndex);

      if (new WorldLevelPair { world = world, level = level } < this.settings.releaseDates.endOfContent)
      {
        // Walks worlds 0 through world inclusive. Earlier worlds are covered over their full level
        // count, and the target world only up to the level before the target. For example, world 2
        // level 3 covers all of worlds 0 and 1 and levels 0 to 2 of world 2.
        for (int w = world + 1, worlds = 0; worlds < w; ++worlds)
        {
          for (int l = (worlds >= world) ? level : LevelDataProvider.LevelCountForWorld(worlds),
              levels = 0; levels < l; ++levels)
          {
            // Only levels with no stars are touched, so levels the player already finished keep
            // their score and stars.
            if (user.GetStars(worlds, levels) == 0)
            {
              user.SetScore(worlds, levels, 0);
              user.SetStars(worlds, levels, 1);
            }
          }
        }

        // We only unlock, thus we only need to visit vertex and set it to visited state
        user.SetScore(world, level, 9001);
        // The target level gets one star and the fixed score set above, and then the world map is
        // reloaded at that world.
        user.SetStars(world, level, 1);

        // update the visuals and game
        this.setWorldAndLoadAsync.Dispatch(world, SetWorldAndLoadAsync.Context.None);
      }
      else
      {
        Log.Error("PROCESS SBS COMMAND : LEVEL NOT YET RELEASED " + globalLevelIndex, string.Empty);
      }
    }
  }
}
