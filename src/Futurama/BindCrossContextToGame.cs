/*
 * Maps each game signal to the command that handles it, and records every bound signal instance in
 * a shared cross-context cache. Execute calls the generic helper once for each signal and command
 * pair. The helper binds the command, fetches that signal from the injector and adds it to the
 * cache's list, so the cache fills in the same order as the calls.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
public class BindCrossContextToGame : strange.extensions.command.impl.Command
{

    [Inject]
    public ICrossContextSignalCache crossContextSignalCache { get; set; }

    public override void Execute()
    {
        BindCommand<FrameUpdateSignal, ExecuteFrameUpdate>();

        BindCommand<StartGameSignal, StartGame>();
        BindCommand<ResumeGameSignal, ResumeGame>();
        BindCommand<CancelGameSignal, CancelGame>();
        BindCommand<RemoveGameSignal, RemoveGame>();
        BindCommand<PauseGameSignal, PauseGame>();

        BindCommand<AddMovesSignal, AddMoves>();
        BindCommand<AddHealthSignal, AddHealth>();

        BindCommand<ClearFinishedClimbersSignal, ClearFinishedClimbers>();

        BindCommand<StartLastHurrahSignal, LastHurrahHandleItemPlacing>();

        BindCommand<CalculateObjectiveHitpointsSignal, CalculateObjectiveHitpoints>();

        BindCommand<HideBoardSignal, HideBoard>();
        // ShowBoardSignal runs PreparePregameBoosts and then ShowBoard as one sequence, so pregame
        // boosts are set up before the board is shown. It is the only binding that chains a second
        // command.
        BindCommand<ShowBoardSignal, PreparePregameBoosts>().To<ShowBoard>().InSequence();

        BindCommand<GameLoadedSignal, GameLoaded>();
        BindCommand<InitGameUISignal, InitGameUI>();
        BindCommand<InitBossBattleUISignal, InitBossBattleUI>();
    }

    private ICommandBinding BindCommand<TSignal, TCommand>()
        where TSignal : BaseSignal
        where TCommand : strange.extensions.command.impl.Command
    {
        ICommandBinding binding = commandBinder.Bind<TSignal>().To<TCommand>();
        // The instance comes from the injector rather than being created here, so the cached
        // object is the same one that other code dispatches.
        BaseSignal signal = injectionBinder.GetInstance<TSignal>() as BaseSignal;
        crossContextSignalCache.signals.Add(signal);
        return binding;
    }

}
}
