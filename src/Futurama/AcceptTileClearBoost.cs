using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Clears the selected cell: every layer there is hit once the tile-clear bomb has flown in.
    /// </summary>
    public class AcceptTileClearBoost : UseBoost
    {
        /// <summary>
        /// The bomb's flight time, as TileClearEffectTiming.FLIGHT_DURATION.
        /// </summary>
        private const float FLIGHT_DURATION = 1f;

        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public EnterRenderBoostsSignal enterRenderBoosts { get; set; }

        public override void Execute()
        {
            int index = boost.GetSelectionAt(0);

            SpendBoost(BoostType.TileClear);

            Vector2 position = board.GetScreenPos(index);
            var options = new Dictionary<string, object>();
            options["targetPosition"] = new Vector3(position.x, position.y, 0f);
            AddEffect(CreateBoostItem(), ItemEventId.SpawnTileClearEffect, options);

            DelayItems(index, FLIGHT_DURATION);
            hitAllLayers.Dispatch(index, false);

            EndBoost();
            enterRenderBoosts.Dispatch();
        }
    }
}
