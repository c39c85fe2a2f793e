/*
 * When the activated item has a changeable color that differs from the companion's current color,
 * every eligible item on the board with that old color is repainted to the companion's color,
 * including the activated item. A new companion color is then requested, and the companion render
 * phase begins. In every other case nothing happens and the companion is not marked activated.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama {
    public class ActivateColorChangerCompanion : ActivateCompanion {

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public SetNewCompanionColorSignal setNewCompanionColor { get; set; }

        public override void Execute() {
            Entity item = board.GetItemAt(LayerId.Items, activatedIndex);
            if(item != null && item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.PreventColorChanging)) {
                ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
                ColorId oldColorId = itemColor.id;

                // If the colors already match, nothing is repainted and the companion stays
                // unactivated.
                if(itemColor.id != companion.currentColor) {
                    for(int i = 0; i < board.allIndices.Count; i++) {
                        Entity otherItem = board.GetItemAt(LayerId.Items, i);
                        Entity cover = board.GetItemAt(LayerId.Covers, i);
                        // A board item is skipped when it has no color, carries
                        // PreventColorChanging, or sits under an Unlockable cover. The activated
                        // item is set again below whatever its cover is.
                        if(otherItem.HasComponent(CId.ItemColor) &&
                            !otherItem.HasComponent(CId.PreventColorChanging) && 
                            !cover.HasComponent(CId.Unlockable)) {
                            ItemColor otherColor = otherItem.GetComponent<ItemColor>(CId.ItemColor);
                            if(otherColor.id == oldColorId) {
                                otherColor.id = companion.currentColor;
                                otherItem.EnsureComponent(CId.UpdateViewColor);
                            }
                        }
                    }

                    itemColor.id = companion.currentColor;
                    item.EnsureComponent(CId.UpdateViewColor);
                    // Dispatched only after the whole repaint, so anything that reads board colors
                    // to choose the next color sees the new ones.
                    setNewCompanionColor.Dispatch();
                    ActivatedCompanion();
                    EnterRenderCompanionActivation();
                }  
            }
        }
    }
}
