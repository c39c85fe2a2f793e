/*
 * Places a double bomb at the activated cell, sets its explosion amount to one and marks it
 * activated.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama {
    public class ActivateInstaBombCompanion : ActivatePlaceSpecialCompanion {

        protected override void InitSpecial(Entity item, int index) {
            itemFactory.InitDoubleBomb(item, index);
            // Set after InitDoubleBomb, so it overrides any amount the factory gave.
            item.GetComponent<Exploding>(CId.Exploding).amount = 1;
            item.AddComponent<Activated>(CId.Activated);
        }
    }
}
