using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Cancels the boost in use before it was spent: its type and picked cells are dropped and the
    /// bubble closes.
    /// </summary>
    public class ResetBoostSelection : Command
    {
        [Inject]
        public IBoost boost { get; set; }

        [Inject]
        public ShowBoostBubbleSignal showBoostBubble { get; set; }

        public override void Execute()
        {
            boost.Reset();
            showBoostBubble.Dispatch(false, BoostType.None);
        }
    }
}
