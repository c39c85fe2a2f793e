using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Leaves normal input for the boost's own: taps on the board now go to the boost, and the
    /// player picks the cell to clear. The hint stops showing meanwhile.
    /// </summary>
    public class ActivateTileClearBoost : Command
    {
        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        public override void Execute()
        {
            resetHint.Dispatch();
            phases.Enter(PhaseType.ActivatingBoost);
        }
    }
}
