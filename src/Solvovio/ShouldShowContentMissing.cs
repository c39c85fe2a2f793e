/*
 * Decides which content-missing prompt, if any, to show before entering a level, and writes it
 * into the injected return value, which starts at None. An inactive world returns
 * AppUpdateRequired at once. Otherwise it asks GetContentMissing for the level's state. Missing
 * required content maps to Offline or RequiredContentMissing depending on network reachability.
 * Other non-None states are considered only when onlyCheckRequiredContent is false, and then only
 * at the configured early-download points.
 */
namespace Alsanor.Solvovio
{
  using Intelligensia.DownloadManager;
  using UnityEngine;
  using UnityEngine.Assertions;
  using Alsanor.Foundation.Json;

  using strange.extensions.context.api;

  public class ShouldShowContentMissing : strange.extensions.command.impl.Command
  {
    public enum ContentMissingPrompt
    {
      EarlyDownload,
      EarlyMobileDataDownload,
      RequiredContentMissing,
      Downloading,
      AppUpdateRequired,
      Offline,
      None
    };

    [Inject]
    public IAssetService assetService { get; set; }

    [Inject]
    public IWorldConfig worldConfig { get; set; }

    [Inject]
    public int requiredGlobalLevelIndex { get; set; }

    [Inject]
    public bool onlyCheckRequiredContent { get; set; }

    [Inject]
    public GetContentMissingSignal getContentMissing { get; set; }

    [Inject]
    public ILevelDataProvider levelDataProvider { get; set; }

    [Inject]
    public IUser user { get; set; }

    [Inject]
    public ICDNConfig cdnConfig { get; set; }

    [Inject]
    public ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> returnValue { get; set; }

    public override void Execute()
    {
      returnValue.value = ContentMissingPrompt.None;
      int requiredWorld = LevelDataProvider.CalculateWorldIndex(requiredGlobalLevelIndex);
      // The world index is derived from the global level index, and an inactive world ends the
      // check before any content lookup.
      if (!worldConfig.worlds[requiredWorld].isActive)
      {
        returnValue.value = ContentMissingPrompt.AppUpdateRequired;
        return;
      }

      ReturnValue<GetContentMissing.State> state = new ReturnValue<GetContentMissing.State>();
      this.getContentMissing.Dispatch(requiredGlobalLevelIndex, state);
      // A None state from GetContentMissing leaves the result at None and logs nothing.
      if (state.value != GetContentMissing.State.None)
      {
        NetworkReachability net = Application.internetReachability;

        if (state.value == GetContentMissing.State.RequiredContentMissing)
        {
          // No net
          if (net == NetworkReachability.NotReachable)
          {
            returnValue.value = ContentMissingPrompt.Offline;
          }
          else
          {
            returnValue.value = ContentMissingPrompt.RequiredContentMissing;
          }
        }
        else if (!onlyCheckRequiredContent)
        {
          // && binds before ||, so this is true at the configured early-download global level, or
          // when the current local level has reached the threshold and the next world's required
          // content is missing.
          bool useEarlyMissingContent = this.levelDataProvider.currentGlobalLevelIndex == this.cdnConfig.showEarlyDownloadAtGlobalLevel
                                        || this.levelDataProvider.currentLevelIndex >= this.cdnConfig.showNextWorldMissingFromLocalLevel
                                        && this.IsNextWorldMissing();

          if (useEarlyMissingContent)
          {
            // Only Offline or, for Wi-Fi-only users on carrier data, EarlyMobileDataDownload is
            // set on this path. Every other case keeps None.
            if (net == NetworkReachability.NotReachable)
            {
              returnValue.value = ContentMissingPrompt.Offline;
            }
            else
            {
              bool isMobileData = net == NetworkReachability.ReachableViaCarrierDataNetwork;
              if (user.hasDownloadWIFIOnly)
              {
                if (isMobileData)
                {
                  returnValue.value = ContentMissingPrompt.EarlyMobileDataDownload;
                }
              }
            }
          }
        }

        Log.InfoFormat("CONTENT MISSING: {0}", returnValue.value.ToString());
      }
    }

    private bool IsNextWorldMissing()
    {
      // Checks level 0 of the world after the current one.
      var requiredGlobalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(levelDataProvider.currentWorldIndex + 1, 0);
      ReturnValue<GetContentMissing.State> state = new ReturnValue<GetContentMissing.State>();
      getContentMissing.Dispatch(requiredGlobalLevelIndex, state);

      return state.value == GetContentMissing.State.RequiredContentMissing;
    }
  }
}
