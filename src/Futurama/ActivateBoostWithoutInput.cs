using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Leaves normal input for the boost's own: taps on the board now go to the boost, and the
    /// boost takes no cells and waits for the accept button. The hint stops showing meanwhile.
    /// </summary>
    public class ActivateBoostWithoutInput : Command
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
