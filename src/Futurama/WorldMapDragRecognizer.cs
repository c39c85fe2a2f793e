/*
 * Forces this object's Collider on and into trigger mode in Awake. A Collider must be on the same
 * object.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
public class WorldMapDragRecognizer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        GetComponent<Collider>().enabled = true;
	    GetComponent<Collider>().isTrigger = true;
	}
}
}
