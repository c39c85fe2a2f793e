/*
 * Holds the spaceship model on the world map. It swaps the model from Resources, tints its
 * materials, pauses or plays its particles and mirrors WorldMapView.showSpaceship onto its
 * children's active state. The WorldMapView is found once in Awake, and FixedUpdate only acts when
 * the flag changes.
 */
using UnityEngine;
using Alsanor.Futurama.Extensions;

namespace Alsanor.Futurama
{
	public class SpaceshipView : MonoBehaviour
	{
        private const string SHIPS_BASE_PATH = "Graphics/Ships/PlanetExpress";

		public Transform container;
		public int currentModelIndex = 0;
		private WorldMapView wm;
		private bool visible = true;

		void Awake()
		{
			wm = FindObjectOfType<WorldMapView>();
		}

		public void SetTint(Color color)
		{
			// Reading materials gives each renderer its own material instances, so the tint
			// affects only this ship.
			var childObjects = GetComponentsInChildren<MeshRenderer>();
			for (var i = 0; i < childObjects.Length; i++)
			{
				for (var q = 0; q < childObjects[i].materials.Length; q++)
				{
					childObjects[i].materials[q].SetColor("_TintColor", color);
				}
			}
		}

		public void SetParticlesActive(bool active)
		{
			var particles = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particles.Length; i++)
			{
				if (active)
				{
					particles[i].Play();
				}
				else
				{
					// Pausing keeps the particles in place instead of clearing them.
					particles[i].Pause();
				}
			}
		}

		public void SetShip(string shipName)
		{
            // The old model is removed before the new one is created, so the container holds only
            // the new ship.
            container.RemoveAllChildren();

            // The name is appended with no separator: "Red" loads
            // "Graphics/Ships/PlanetExpressRed".
            GameObject ship = Resources.Load<GameObject>(SHIPS_BASE_PATH + shipName);
            ViewUtilitites.CreateChildObjectFromPrefab(ship, container.gameObject);
        }

		void FixedUpdate()
		{
			// visible starts true, so the children are assumed active at first, and only a change
			// in showSpaceship touches them.
			if (wm && visible != wm.showSpaceship)
			{
				foreach (Transform child in gameObject.transform)
				{
					child.gameObject.SetActive(wm.showSpaceship);
				}
				visible = wm.showSpaceship;
			}
		}
	}
}
