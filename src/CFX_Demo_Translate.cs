/*
 * Gives the object a random start orientation, then moves it each frame along a local axis at a
 * steady speed.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour {

	public bool gravity = false;
	private Vector3 dir;
	public float speed = 30;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	
	void Start () {
		// Each random angle is multiplied by the matching rotation component, so a zero component
		// keeps that axis at 0.
		dir = new Vector3(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
		dir.Scale(rotation);
		transform.localEulerAngles=dir;
	}

	void Update () {
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
