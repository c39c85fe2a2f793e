using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The hailstorm flies from one random hitable cell to the next, settings.hailstormHitCount
    /// of them, and hits the first hitable item of each cell as it arrives there.
    /// </summary>
    public class AcceptHailstormBoost : UseBoost
    {
        /// <summary>
        /// One stop of the hailstorm: where it flies to, how long the flight takes, and the items
        /// it tears away there.
        /// </summary>
        public class HailstormHitData
        {
            /// <summary>
            /// An item the hailstorm takes: its view shakes at its board position, then falls
            /// into the hailstorm.
            /// </summary>
            public class AffectedItem
            {
                public Vector2 position;
                public int sortingOrder;
                public IComponentView view;
                public float shakeDuration;
                public Entity item;
            }

            public Vector3 targetPosition;
            public float stepDuration;
            public List<AffectedItem> affectedItems = new List<AffectedItem>();
        }

        // The effect's timeline (HailstormEffect): it starts after START_DELAY, and every stop
        // is followed by STOP_DURATION before the next flight.
        private const float START_DELAY = 0.2f;
        private const float STOP_DURATION = 0.75f;
        private const float STEP_DURATION = 0.5f;
        private const float SHAKE_DURATION = 0.3f;
        private const int AFFECTED_ITEM_SORTING_ORDER = 100;

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public HitItemSignal hitItem { get; set; }

        [Inject]
        public EnterRenderBoostsSignal enterRenderBoosts { get; set; }

        public override void Execute()
        {
            SpendBoost(BoostType.Hailstorm);

            List<HailstormHitData> hitData = new List<HailstormHitData>();
            float time = START_DELAY;

            foreach (int index in FindTargets())
            {
                Entity item = board.GetFirstHitableItem(index);
                Vector2 position = board.GetScreenPos(index);

                HailstormHitData data = new HailstormHitData
                {
                    targetPosition = new Vector3(position.x, position.y, 0f),
                    stepDuration = STEP_DURATION
                };
                data.affectedItems.Add(new HailstormHitData.AffectedItem
                {
                    position = position,
                    sortingOrder = AFFECTED_ITEM_SORTING_ORDER,
                    view = GetView(item),
                    shakeDuration = SHAKE_DURATION,
                    item = item
                });
                hitData.Add(data);

                time += STEP_DURATION;
                DelayItems(index, time);
                hitItem.Dispatch(item, false);
                time += STOP_DURATION;
            }

            var options = new Dictionary<string, object>();
            options["hailstormHitData"] = hitData;
            AddEffect(CreateBoostItem(), ItemEventId.SpawnHailstormEffect, options);

            EndBoost();
            enterRenderBoosts.Dispatch();
        }

        /// <summary>
        /// Up to hailstormHitCount different cells in random order.
        /// </summary>
        private IList<int> FindTargets()
        {
            IList<int> candidates = new List<int>();
            for (int i = 0; i < board.count; i++)
            {
                if (itemHelper.IsHitable(i))
                {
                    candidates.Add(i);
                }
            }

            candidates.Shuffle();

            IList<int> targets = new List<int>();
            while (targets.Count < settings.hailstormHitCount && candidates.Count > 0)
            {
                targets.Add(candidates.Pop());
            }
            return targets;
        }

        private IComponentView GetView(Entity item)
        {
            if (item.HasComponent(CId.ViewComponent))
            {
                return item.GetComponent<ViewComponent>(CId.ViewComponent).view;
            }
            return null;
        }
    }
}
