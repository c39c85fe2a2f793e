using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Base of the parts of an item's view that react to its item events. ComponentView hands every
    /// event to each receiver on its object and children; a receiver returns how many seconds its
    /// reaction takes, or 0. Reset puts the receiver back before its view is used for another item.
    /// </summary>
    public abstract class ComponentEventReceiverBase : MonoBehaviour
    {
        public abstract float OnEvent(ItemEvents.Event itemEvent);

        public virtual void Reset()
        {
        }
    }
}
