using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Starts the first session: the first level of world 0 goes straight into the game, without
    /// the loading screen and without the level's start screen (!LoadGame leads there), through the
    /// event the start screen's Play sends.
    /// </summary>
    public class InitFirstSession : Command
    {
        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        public override void Execute()
        {
            Log.Info("FIRST SESSION : START");
            managedViewEvent.Dispatch("!Start");
        }
    }
}
