/*
 * Base for companions that spread the activated item's color. Execute reads that color, asks the
 * subclass for target indices, adds a main effect at the activated cell, then recolors each
 * eligible target and schedules its view effects with a per-step delay. Subclasses must supply
 * CollectIndices and may override AddMainEffect, GetStepDelay and AddEffect, which by default do
 * nothing or return zero. Execute stops early when the activated item has no color.
 */
using System.Collections.Generic;
using Entitas;


namespace Alsanor.Futurama {
    public abstract class ActivateInkBaseCompanion : ActivateCompanion
    {
        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            if(IsValid(activatedIndex) == false) {
                return;
            }

            Entity sourceItem = board.GetItemAt(LayerId.Items, activatedIndex);
            ColorId colorId = sourceItem.GetComponent<ItemColor>(CId.ItemColor).id;
            // The list may include the activated cell itself. It keeps its color but still gets
            // its step delay and effect.
            IList<int> indices = CollectIndices(activatedIndex);
            float lastAnimation = 0;

            AddMainEffect(activatedIndex);

            for(int orderIndex = 0; orderIndex < indices.Count; orderIndex++) {
                int index = indices[orderIndex];
                Entity item = board.GetItemAt(LayerId.Items, index);
                Entity cover = board.GetItemAt(LayerId.Covers, index);
                // A target is skipped when it has no color, carries PreventColorChanging, or sits
                // under an Unlockable cover. Skipped entries still use up an orderIndex, so later
                // steps keep their place. For example, if entry 1 is skipped, entry 2 still uses
                // step delay 2.
                if(item.HasComponent(CId.ItemColor) &&
                    !item.HasComponent(CId.PreventColorChanging) &&
                    !cover.HasComponent(CId.Unlockable)) {
                    ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
                    if(itemColor != null) {
                        itemColor.id = colorId;
                        item.EnsureComponent(CId.UpdateViewColor);

                        lastAnimation = GetStepDelay(orderIndex);

                        Delay baseDelay = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
                        // Max keeps any larger delay the item already has, so its events are never
                        // pulled earlier. For example, an existing 1.0 and a step of 0.6 stay 1.0.
                        baseDelay.delay = System.Math.Max(baseDelay.delay, lastAnimation);
                        // Called after the base delay is set, so subclasses can build on it.
                        AddEffect(item, colorId);
                    }
                }
            }

            ActivatedCompanion();
            EnterRenderCompanionActivation();
        }

        protected abstract IList<int> CollectIndices(int activatedIndex);

        protected virtual void AddMainEffect(int index)
        {
            
        }

        protected virtual float GetStepDelay(int stepIndex)
        {
            return 0;
        }

        protected virtual void AddEffect(Entity item, ColorId colorId)
        {
            
        }

        private bool IsValid(int index)
        {
            return board.GetItemAt(LayerId.Items, index).HasComponent(CId.ItemColor);
        }
    }
}
