using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Futurama;

/// <summary>
/// calculates a decent drag threshold based on the hardware dpi and sets is on the EventSystem
/// </summary>
[RequireComponent(typeof(EventSystem))]
public class SetDragThresholdByScreenDPI : MonoBehaviour {

	void Start () {
		// The threshold is one thirtieth of the DPI, with a floor of 5 px. For example, 480 dpi
		// gives 16 px and 120 dpi gives 5 px. Screen.dpi reports 0 when unknown, which falls to
		// the floor.
		EventSystem.current.pixelDragThreshold = Mathf.Max (5, (int)(Screen.dpi / 30.0f));
        Log.Info(" ## Screen DPI: " + Screen.dpi + " PixelDragThreshold: " + EventSystem.current.pixelDragThreshold);
	}
	
}
