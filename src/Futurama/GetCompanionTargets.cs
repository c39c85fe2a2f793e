/*
 * Rebuilds the shared companionTargets list with the board indices the companion may act on. A
 * cell qualifies when its item is targetable by the companion and has a color, and no entity in
 * the items, covers or fields layer prevents companion targeting. For the color changer, the
 * item's color must also differ from the companion's and be changeable. For the color collect
 * companion, every item targetable by the companion qualifies.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {
    public class GetCompanionTargets : Command {
        readonly List<LayerId> _layers = new List<LayerId>()
        {
            LayerId.Items,
            LayerId.Covers,
            LayerId.Fields,
        };

        [Inject]
        public List<int> companionTargets { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IBoard board { get; set; }

        public override void Execute() {
            // The list is injected, so clearing and filling it updates the shared instance in
            // place.
            companionTargets.Clear();

            for(int i = 0; i < board.count; i++) {
                Entity item = board.GetItemAt(LayerId.Items, i);

                if(item.HasComponent(CId.TargetableByCompanion) == false) {
                    continue;
                }

                bool targetable = item.HasComponent(CId.ItemColor);

                foreach(LayerId layer in _layers)
                {
                    Entity entity = board.GetItemAt(layer, i);
                    if(entity.HasComponent(CId.PreventCompanionTargeting))
                    {
                        targetable = false;
                        break;
                    }
                }

                // For example, with a red companion a red item is excluded, and so is any item
                // that carries PreventColorChanging.
                if(level.companionType == CompanionTypeId.ColorChanger && item.HasComponent(CId.ItemColor)) {
                    ColorId itemColorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
                    targetable &= !(itemColorId == companion.currentColor);
                    targetable &= !(item.HasComponent(CId.PreventColorChanging));
                }

                // Applied after all other checks, so ColorCollect ignores color and
                // PreventCompanionTargeting but still needs TargetableByCompanion from the check
                // above.
                targetable |= level.companionType == CompanionTypeId.ColorCollect;

                if(targetable) {
                    companionTargets.Add(i);
                }
            }
        }
    }
}
