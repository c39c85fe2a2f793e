/*
 * Restarts the current level behind the loading screen.
 */
namespace Alsanor.Solvovio
{
  using UnityEngine;

  using strange.extensions.context.api;
  using strange.extensions.signal.impl;

  public class RestartLevel : strange.extensions.command.impl.Command
  {
    #region Dependencies
    [Inject]
    public string screenId { get; set; }

    [Inject]
    public RemoveGameSignal removeGame { get; set; }

    [Inject]
    public ManagedViewEventSignal managedViewEvent { get; set; }

    [Inject]
    public ILoadingScreenService loadingScreenService { get; set; }
    #endregion

    public override void Execute()
    {
      // Retain keeps the command alive until the loading-screen callback calls Release. The game
      // is removed first, then the screen named by screenId gets its cleanup event, and only then
      // is the restart event sent.
      Retain();
      loadingScreenService.StartLoading(() =>
      {
        removeGame.Dispatch();
        managedViewEvent.Dispatch(screenId + "!RestartCleanup");
        managedViewEvent.Dispatch("!Restart");
        Release();
      });
    }
  }
}
