/*
 * On each enable, turns off emission on every particle system in the hierarchy. One frame later it
 * turns emission back on and restarts each system with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {


	private ParticleSystem[] systems;

	void OnEnable()
	{
		systems = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in systems)
		{
			var em = ps.emission;
			em.enabled= false;
		}
		// systems must be filled before the coroutine reads it a frame later.
		this.StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame() {
		yield return null;
		foreach(ParticleSystem ps in systems)
		{
			var em = ps.emission;
			em.enabled = true;
			ps.Play(true);
		}
	}
}
