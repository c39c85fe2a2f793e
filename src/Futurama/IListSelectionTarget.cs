/*
 * Obsolete event-system handler that receives a selected list item's int index.
 */
using UnityEngine.EventSystems;
using System;

namespace Alsanor.Futurama
{
    [Obsolete("Use IMestTarget or IMapTarget.")]
    public interface IListSelectionTarget : IEventSystemHandler
    {
        void OnListItemSelected(int index);
    }
}
