/*
 * Spins the object around the axis set in rotationVector at a speed chosen once in Awake from
 * _speedMin to _speedMax degrees per second. Rotation pauses while its renderer is not visible.
 */
using UnityEngine;

public class WorldmapDefinedRotationV1 : MonoBehaviour
{
	public Vector3 rotationVector;
	public float _speedMin = 1.0f;
	public float _speedMax = 3.0f;
	private float speed;

	void Awake()
	{
		speed = UnityEngine.Random.Range(_speedMin, _speedMax);
	}

	void Update()
	{
		// Each frame turns by speed times deltaTime degrees, taken modulo 360.
		transform.Rotate(rotationVector, 1f * speed * Time.deltaTime % 360f);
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
