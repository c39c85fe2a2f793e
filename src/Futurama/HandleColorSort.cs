using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The colour sort pregame boost: the colours of the reshuffleable gems are sorted down the
    /// board column by column, so equal colours stand in runs, and the combos this makes are
    /// dissolved. Gems that block recolouring or sit under an unlockable cover keep their colour
    /// and place.
    /// </summary>
    public class HandleColorSort : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public FindAndDissolveCombosSignal findAndDissolveCombos { get; set; }

        public override void Execute()
        {
            List<ItemColor> itemColors = new List<ItemColor>();
            List<ColorId> colorIds = new List<ColorId>();

            for (int x = 0; x < board.width; x++)
            {
                for (int y = 0; y < board.height; y++)
                {
                    int index = board.GetIndex(x, y);
                    Entity item = board.GetItemAt(LayerId.Items, index);
                    Entity cover = board.GetItemAt(LayerId.Covers, index);
                    if (item.HasComponent(CId.ItemColor) &&
                        item.HasComponent(CId.Reshuffleable) &&
                        !item.HasComponent(CId.PreventColorChanging) &&
                        !cover.HasComponent(CId.Unlockable))
                    {
                        ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
                        itemColors.Add(itemColor);
                        colorIds.Add(itemColor.id);
                        item.EnsureComponent(CId.UpdateViewColor);
                    }
                }
            }

            colorIds.Sort();
            for (int i = 0; i < itemColors.Count; i++)
            {
                itemColors[i].id = colorIds[i];
            }

            findAndDissolveCombos.Dispatch(true);
        }
    }
}
