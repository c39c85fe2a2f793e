/*
 * On Awake, creates an EventSystem with standalone and touch input modules, but only when the
 * scene has no current one.
 */
using UnityEngine;

using UnityEngine.EventSystems;
public class CreateEventSystemAtRuntime : MonoBehaviour {

	void Awake () {			
		if (EventSystem.current == null) {

			GameObject systemGO = new GameObject ("RuntimeEventSystem");
			systemGO.AddComponent<EventSystem> ();
			systemGO.AddComponent<StandaloneInputModule> ();
			systemGO.AddComponent<TouchInputModule> ();

		}
	}
}
