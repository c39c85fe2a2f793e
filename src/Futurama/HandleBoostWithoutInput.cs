using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A boost without input takes no cells, so a tap on the board while it is active changes
    /// nothing: the boost waits for its accept button or is cancelled.
    /// </summary>
    public class HandleBoostWithoutInput : Command
    {
        [Inject]
        public int index { get; set; }

        public override void Execute()
        {
        }
    }
}
