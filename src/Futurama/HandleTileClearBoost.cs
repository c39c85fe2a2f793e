using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A tap while the tile-clear boost is active picks the cell to clear. Tapping the picked
    /// cell again drops it, and tapping another cell moves the pick there. Only cells with
    /// something to hit can be picked.
    /// </summary>
    public class HandleTileClearBoost : Command
    {
        [Inject]
        public int index { get; set; }

        [Inject]
        public IBoost boost { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        public override void Execute()
        {
            if (itemHelper.IsHitable(index) == false)
            {
                return;
            }

            if (boost.IsSelected(index))
            {
                boost.RemoveInput(index);
                return;
            }

            if (boost.isInputComplete)
            {
                boost.RemoveInput(boost.GetSelectionAt(0));
            }
            boost.AddInput(index);
        }
    }
}
