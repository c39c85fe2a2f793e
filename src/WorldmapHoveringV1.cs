/*
 * Bobs the object up and down on local y around its starting position, following a sine wave.
 * height is the amplitude and speed is cycles per second. Updates stop while the renderer is off
 * screen.
 */
using UnityEngine;

public class WorldmapHoveringV1 : MonoBehaviour
{
	private Vector3 origin;
	private Vector3 movementVector = Vector3.zero;
	public float height = 1.0f;

	[Range(0.1f, 10.0f)]
	public float speed = 1.0f;

	void Start()
	{
		// The start position is captured once, and every frame overwrites the local position from
		// it.
		origin = transform.localPosition;
	}

	void Update()
	{
		// Based on Time.time, so objects with equal speed move in phase. A speed of 1 gives one
		// full cycle per second.
		movementVector.y = Mathf.Sin(Time.time * Mathf.PI * 2f * speed) * height;
		transform.localPosition = origin + movementVector;
	}

	void OnBecameVisible()
	{
		enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}
}
