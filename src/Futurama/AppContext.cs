//! [Class bindings]
using System;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
  /// <summary>
  /// Global context for the whole app.
  /// </summary>
  public class AppContext: FuturamaContext
  {
    /// <summary>
    /// Links the project context to its corresponding view.
    /// </summary>
    public AppContext(IContextView  view) : base(view)
    {
    }

    /// <summary>
    /// Attaches cross-context signal setup and the app's signals, models, commands and mediators to
    /// the context's async init signal.
    /// </summary>
    protected override void BindAsyncInitCommands()
    {
      BindAsyncInitContextSignal ()
        .To<BindCrossContextSignalsFromApp> ()
        .To<BindAppSignals> ()
        .To<BindAppModels> ()
        .To<BindAppCommands> ()
        .To<BindAppMediators> ();
    }

    protected override void BindSyncInitCommands()
    {
      // The sync init chain loads services and config, then initializes the user through InitUser,
      // crash history and the initial data sync.
      BindSyncInitContextSignal ()
        .To<BindServices>()
        .To<RefreshFromConfig>()
        .To<InitUser>()
        .To<UpdateCrashHistory>()
        .To<InitialSyncData>();

      // The finish signal gets its own binding straight from commandBinder, and both InitApp and
      // InitSession are attached to that one binding.
      var finishInitCommandBinding = commandBinder.Bind<AppContext.FinishInitContextSignal> ();
      finishInitCommandBinding.To<InitApp>();
      finishInitCommandBinding.To<InitSession>();
    }

    /// <summary>
    /// Carries no payload and acts as the binding key for the finish-init commands.
    /// </summary>
    public class FinishInitContextSignal : Signal
    {
    }
  }
}
//! [Class bindings]
