/*
 * Ink companion that draws the activated cell's neighbors into a black hole. It creates a black
 * hole entity at the activated cell with a tint splash event. Each recolored neighbor gets a
 * spiral-in toward the activated cell's screen position and then a leave event one spiral duration
 * later. All steps share a zero delay, so every neighbor starts together.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ActivateInkNeighborsCompanion : ActivateInkBaseCompanion {

        const float  FLY_OFF_DISTANCE  = 2000;
        const int    BOARD_CENTER_INDEX = 45;
        int _activatedIndex;

        [Inject]
        public IItemFactory itemFactory {
            get;
            set;
        }


        protected override IList<int> CollectIndices(int activatedIndex) {

            // Stored here because AddEffect receives no index. This relies on the base Execute
            // calling CollectIndices before any AddEffect.
            _activatedIndex = activatedIndex;
            return board.GetNeighborIndices(activatedIndex);
        }

        protected override float GetStepDelay(int stepIndex) {
            return 0;
        }

        protected override void AddMainEffect(int index) {
            Entity item = entityCache.CreateEntity();
            itemFactory.InitBlackHole(item, index);
            AttachViewEvent(item);
        }

        void  AttachViewEvent(Entity item)
        {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventData = new ItemEvents.Event();
            eventData.id = ItemEventId.TintSplash;
            itemEvents.events.Add(eventData);
        }

        protected override void AddEffect(Entity item, ColorId colorId) {
            base.AddEffect(item, colorId);
            AttachSpiralInEvent(item);
        }

        void AttachSpiralInEvent(Entity item) {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventData = new ItemEvents.Event();
            eventData.id = ItemEventId.SpiralIn;
            // Replaces the event's options with a new dictionary that holds only the target
            // position.
            eventData.options = new Dictionary<string, object>() {
                { "targetPosition", board.GetScreenPos(_activatedIndex) }
            };
            itemEvents.events.Add(eventData);

            var leaveBlackhole = new ItemEvents.Event();
            leaveBlackhole.id = ItemEventId.LeaveBlackhole;
            leaveBlackhole.options["targetPosition"] = board.GetScreenPos(_activatedIndex);
            // The leave event waits one spiral duration so that it follows the spiral.
            leaveBlackhole.delay = SpiralInAnimation.DURATION;
            itemEvents.events.Add(leaveBlackhole);

            Delay id = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
            // Adds the spiral duration on top of the base delay already set by the base Execute,
            // so events that use the base delay afterwards start after the spiral. For example, 0
            // becomes SpiralInAnimation.DURATION.
            id.delay += SpiralInAnimation.DURATION;
        }

    }
}
