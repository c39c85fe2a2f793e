using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// settings.superDroneDeliveryBoostAmount drones each deliver a bomb onto a random normal gem.
    /// The bombs are delivered activated, so they go off with the next items handled.
    /// </summary>
    public class AcceptSuperDroneDeliveryBoost : UseBoost
    {
        // The drones' timeline (SuperDroneDeliveryEffectTiming): drone i reaches its target after
        // INITIAL_DELAY + JITTER * (i + 1) + FLIGHT_DURATION.
        private const float INITIAL_DELAY = 0.5f;
        private const float JITTER = 0.2f;
        private const float FLIGHT_DURATION = 1f;

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public EnterRenderBoostsSignal enterRenderBoosts { get; set; }

        public override void Execute()
        {
            SpendBoost(BoostType.SuperDroneDelivery);

            IList<int> candidates = itemHelper.GetIndices(ItemTypeId.Normal);
            candidates.Shuffle();

            Entity boostItem = CreateBoostItem();
            int drones = settings.superDroneDeliveryBoostAmount;
            for (int drone = 0; drone < drones && candidates.Count > 0; drone++)
            {
                int index = candidates.Pop();

                Vector2 position = board.GetScreenPos(index);
                var options = new Dictionary<string, object>();
                options["targetPosition"] = new Vector3(position.x, position.y, 0f);
                options["index"] = drone;
                AddEffect(boostItem, ItemEventId.SpawnSuperDroneDeliveryEffect, options);

                Entity item = board.GetItemAt(LayerId.Items, index);
                itemFactory.InitBomb(item, index);
                item.AddComponent<Activated>(CId.Activated);
                DelayItems(index, INITIAL_DELAY + JITTER * (drone + 1) + FLIGHT_DURATION);
            }

            EndBoost();
            enterRenderBoosts.Dispatch();
        }
    }
}
