using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A tap while the item-swap boost is active picks a swappable item; tapping a picked item
    /// drops it. Once two are picked they swap places, wherever they are on the board, and the
    /// combos they make are dissolved.
    /// </summary>
    public class HandleItemSwapBoost : UseBoost
    {
        [Inject]
        public int index { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }

        [Inject]
        public FindAndDissolveCombosSignal findAndDissolveCombos { get; set; }

        public override void Execute()
        {
            if (itemHelper.IsSwappable(index) == false)
            {
                return;
            }

            if (boost.IsSelected(index))
            {
                boost.RemoveInput(index);
                return;
            }

            boost.AddInput(index);
            if (boost.isInputComplete)
            {
                Swap(boost.GetSelectionAt(0), boost.GetSelectionAt(1));
            }
        }

        private void Swap(int indexA, int indexB)
        {
            SpendBoost(BoostType.ItemSwap);

            board.SwapItems(LayerId.Items, indexA, indexB);
            // The board already holds the swapped items; the moves only carry their views over.
            MoveView(board.GetItemAt(LayerId.Items, indexA), indexB, indexA);
            MoveView(board.GetItemAt(LayerId.Items, indexB), indexA, indexB);

            EndBoost();
            findAndDissolveCombos.Dispatch(true);
        }

        private void MoveView(Entity item, int originIndex, int targetIndex)
        {
            moveItemTo.Dispatch(new MoveItemData
            {
                item = item,
                originIndex = originIndex,
                targetIndex = targetIndex,
                duration = settings.view.swapItemBoostMoveDuration,
                updateBoardPosition = false
            });
        }
    }
}
