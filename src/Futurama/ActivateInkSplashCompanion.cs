/*
 * Place-special companion that hits the item at the activated cell and leaves an ink splash there.
 * HandleOldItem hits the old item and flags it so it neither flies up once nor spawns an item.
 * InitSpecial creates a separate splash entity with a tint splash event, queues a black additive
 * tint on the activated cell and on each neighbor, and marks the splash activated.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{

    public class ActivateInkSplashCompanion : ActivatePlaceSpecialCompanion
    {

        [Inject]
        public HitItemSignal hitItem {
            get;
            set;
        }

        const float     BOARD_ITEM_EFFECT_BASE_DELAY = 0.5f;

        private readonly Color BOARD_ITEM_EFFECT_COLOR = new Color(0, 0, 0, 1.0f);

        [Inject]
        public IEntityCache entityCache {
            get;
            set;
        }


        protected override void HandleOldItem(Entity item, int index)
        {
            hitItem.Dispatch(item, true);
            item.EnsureComponent(CId.PreventFlyUpOnce);
            item.EnsureComponent(CId.PreventItemSpawning);
        }

        protected override void InitSpecial(Entity item, int index)
        {
            // The splash is a new entity; the item passed in is left untouched here.
            Entity item2 = entityCache.CreateEntity();
            itemFactory.InitInkSplash(item2, index);
            AttachViewEvent(item2);
            // Tints go to whatever item the Items layer holds at each index, the activated cell
            // first and then its neighbors.
            AddTint(index);
            
            var neighbors = board.GetNeighborIndices(index);
            foreach (var neighborIndex in neighbors) {
                AddTint(neighborIndex);
            }

            // Added last, after the factory init and the view event.
            item2.AddComponent<Activated>(CId.Activated);
        }

        void  AttachViewEvent(Entity item)
        {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventData = new ItemEvents.Event();
            eventData.id = ItemEventId.TintSplash;
            itemEvents.events.Add(eventData);
        }

        private void AddTint(int index)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventData = new ItemEvents.Event
            {
                id = ItemEventId.TintBoardItem
            };
            // Each tint starts half a second after queuing, lasts half a second, and passes
            // resetTime through unchanged.
            eventData.options["color"] = BOARD_ITEM_EFFECT_COLOR;
            eventData.options["duration"] = 0.5f;
            eventData.options["resetTime"] = 1.5f;
            eventData.options["type"] = TintBoardItem.TiniBoardType.Additive;
            eventData.delay = 0.5f;
            itemEvents.events.Add(eventData);
        }
    }
}
