/*
 * Marks a panel with the event type it belongs to, so EventInfoView can show only the matching
 * one.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class EventInfoPanelView : MonoBehaviour
    {
	    public EventTypeId eventType;
	}
}
