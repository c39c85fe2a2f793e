/*
 * Places a ship and a camera inside named containers of the loaded world-map content. Init starts
 * two coroutines that poll GameObject.Find, every 0.1 s for the ship and every 0.15 s for the
 * camera, until their containers exist. Each coroutine then removes leftover children with a
 * warning and instantiates its prefab under the container. done reports true only after both
 * coroutines have finished. When no object tagged "Services" exists, Start calls Init with the
 * default ship, so the map sets itself up on its own.
 */
using UnityEngine;
using System.Collections;

namespace Alsanor.Futurama
{
    public class WorldMapSetup : MonoBehaviour
    {

        //  gameobject tags
        public const string WORLDMAP_CONTENT_CONTAINER = "worldmap_content";

        //  gameobject names
        public const string MODEL_SHIP_CONTAINER_NAME = "ship_container";

        public const string MODEL_CAMERA_CONTAINER_NAME = "camera_container";

        public const string MODEL_NODES_CONTAINER_NAME = "nodes_grp";

        //  Componentns
        public GameObject shipPrefab;

        public GameObject cameraPrefab;

        private bool _shipIsSetUp;

        private bool _cameraIsSetUp;

        public string defaultShip = "Default";

        private void Start() {
            GameObject services = GameObject.FindWithTag("Services");
            if (services == null) {
                Init(defaultShip);
            }
        }

        public void Init (string shipSkin) {
            // The generic Default ship id is replaced by the skin name configured on this
            // component.
            if (shipSkin == ShipId.Default.ToString()) {
                shipSkin = defaultShip;
            }

            StartCoroutine(FindAndSetupShip(shipSkin));
            StartCoroutine(FindAndSetupCamera());
        }

        private IEnumerator FindAndSetupShip(string shipSkin)
        {
            GameObject shipContainer = GameObject.Find(MODEL_SHIP_CONTAINER_NAME);
            WaitForSeconds delay = new WaitForSeconds(0.1f);

            while (!shipContainer)
            {
                yield return delay;
                shipContainer = GameObject.Find(MODEL_SHIP_CONTAINER_NAME);
            }

            Clear(shipContainer.transform);

            GameObject shipObj = Instantiate(shipPrefab);
            shipObj.transform.SetParent(shipContainer.transform);
            shipObj.transform.localScale = Vector3.one;
            shipObj.transform.localPosition = Vector3.zero;
            shipObj.transform.localRotation = Quaternion.identity;
            // Marked as set up before SetShip is called on the new ship's SpaceshipView.
            _shipIsSetUp = true;

            shipObj.GetComponent<SpaceshipView>().SetShip(shipSkin);
        }

        private IEnumerator FindAndSetupCamera()
        {
            GameObject cameraContainer = GameObject.Find(MODEL_CAMERA_CONTAINER_NAME);
            WaitForSeconds delay = new WaitForSeconds(0.15f);

            while (!cameraContainer)
            {
                yield return delay;
                cameraContainer = GameObject.Find(MODEL_CAMERA_CONTAINER_NAME);
            }
            Clear(cameraContainer.transform);
            // The prefab is made inactive before cloning, so the copy starts inactive. Its Awake
            // and OnEnable then run only at SetActive(true), after it has been parented and
            // placed.
            this.cameraPrefab.SetActive(false);
            GameObject cameraObj = Instantiate(this.cameraPrefab);
			cameraObj.transform.SetParent(cameraContainer.transform);
			cameraObj.transform.localPosition = Vector3.zero;
			// The camera faces back along the container's axis, turned 180° about Y.
			cameraObj.transform.localRotation = Quaternion.Euler (0.0f, -180.0f, 0.0f);
			cameraObj.SetActive (true);
			_cameraIsSetUp = true;
        }

        public bool done
        {
            get
            {
                return _cameraIsSetUp && _shipIsSetUp;
            }
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so old children still exist while the new
        /// object is added in the same frame.
        /// </summary>
        private void Clear(Transform container)
        {
            if (container.childCount > 0)
            {
                Log.Warning(container.gameObject.name + " should be empty! Check Worldmap Prefab! (" + gameObject.transform.root.gameObject.name + ")");
                foreach (Transform child in container)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        void OnDestroy()
        {
            shipPrefab = null;
            cameraPrefab = null;
        }
}
}
