/*
 * Hosts a world map that is loaded as an additive scene and re-raises the map's touch and node
 * events as its own. Init starts the scene load, and SetupWorldmap then configures the
 * WorldMapTouchController and LevelNodesContainer found on the "<world>_root" object. When the
 * controller reports setup complete, the flight chosen by flightAnimation plays and the cover
 * fades out. Drag and node input are locked during flights, level clicks and world transitions.
 * OnDisable unhooks everything and unloads the scene so Init can load again. Level data, unlock
 * state and friend data must be set before the scene finishes loading; Refresh pushes later
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Alsanor.Unity;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class WorldMapView : WireableView, IWorldMapView
    {
        /// <summary>
        /// Selects the branch InitAutopilot runs after the map is ready.
        /// </summary>
        public enum FlightAnimation
        {
            None,
            Full,
            Single,
            Intro,
            End
        }

        /// <summary>
        /// Default for flightAnimationDelay: how long the cover stays dark and flights wait after
        /// load.
        /// </summary>
        const float DELAY_FLIGHT_AFTER_LOAD = 1.5f;
        /// <summary>
        /// Pause between placing or starring a node and flying in the Full and Single flights.
        /// </summary>
        const float DELAY_STARS_POP_UP = 1.5f;
        /// <summary>
        /// Extra wait after the unlock animation before drag input returns.
        /// </summary>
        const float DELAY_UNLOCK_NODE = 2.0f;
        const int MAX_FLY_THROUGH_LEVELS = 1;

        const float FADE_IN_DURATION_DEFAULT = 0.2f;
        const float FADE_IN_DURATION_INTRO = 2f;
        /// <summary>
        /// The fade-in runs from 70% black to fully transparent.
        /// </summary>
        readonly Color FADE_IN_START_COLOR = new Color(0, 0, 0, 0.7f);
        readonly Color FADE_IN_END_COLOR = new Color(0, 0, 0, 0);

        /// <summary>
        /// Backing delegates start as empty lambdas so forwarding needs no null check.
        /// </summary>
        Action<int> _onLevelClicked = (int a) =>
        { };

        Action _onShipReachedTarget = () =>
        { };

        Action _onWorldMapLoadComplete = () =>
        { };

        Action _onNextWorldReached = () =>
        { };

        Action _onPreviousWorldReached = () =>
        { };

        /// <summary>
        /// Image tinted black whose alpha hides the map during loading and world transitions.
        /// </summary>
        public Image worldMapCover;
        private GameObject _worldMapRoot;

        public event Action<int> onLevelClicked
        {
            add
            {
                _onLevelClicked += value;
            }
            remove
            {
                _onLevelClicked -= value;
            }
        }

        public event Action onShipReachedTarget
        {
            add
            {
                _onShipReachedTarget += value;
            }
            remove
            {
                _onShipReachedTarget -= value;
            }
        }

        public event Action onWorldMapLoadComplete
        {
            add
            {
                _onWorldMapLoadComplete += value;
            }
            remove
            {
                _onWorldMapLoadComplete -= value;
            }
        }

        public event Action onNextWorldReached
        {
            add
            {
                _onNextWorldReached += value;
            }
            remove
            {
                _onNextWorldReached -= value;
            }
        }

        public event Action onPreviousWorldReached
        {
            add
            {
                _onPreviousWorldReached += value;
            }
            remove
            {
                _onPreviousWorldReached -= value;
            }
        }

        private int _worldIndex;
        private string _worldId;
        private ShipId _shipSkin;

        private WorldMapTouchController _touchController;
        private LevelNodesContainer _nodesContainer;
        private WorldMapSpyDroneController _spyDrone;

        /// <summary>
        /// Prevents a second Init from starting another load while one is running; cleared on setup
        /// complete and on disable.
        /// </summary>
        private bool _loading;

        public string worldContentPath
        {
            get;
            set;
        }

        public FlightAnimation flightAnimation
        {
            get;
            set;
        }

        public int startLevel
        {
            get;
            set;
        }

        public int highestPlayableLevel
        {
            get;
            set;
        }

        public bool levelJustGotWon
        {
            get;
            set;
        }

        public bool nextWorldIsUnlocked
        {
            get;
            set;
        }

        /// <summary>
        /// Write-only switch that toggles dragging and node clicks together.
        /// </summary>
        public bool inputEnabled
        {
            set
            {
                if (value)
                {
                    EnableDragInput();
                    EnableNodeClicking();
                }
                else
                {
                    DisableDragInput();
                    DisableNodeClicking();
                }
            }
        }

        public bool showSpaceship
        {
            get;
            set;
        }

        public LevelNodeVO[] levelNodeVOs
        {
            get;
            set;
        }

        public List<FriendProgressData> friendsData
        {
            get;
            set;
        }

        /// <summary>
        /// Used by FadeCoverIn and by the Single and Intro waits.
        /// </summary>
        public float flightAnimationDelay
        {
            private get;
            set;
        }

        public bool isAnimatingUnlock
        {
            get;
            set;
        }

        #region MonoBehaviour

        void Awake()
        {
            showSpaceship = true;
            flightAnimationDelay = DELAY_FLIGHT_AFTER_LOAD;
        }

        public void Init(string worldId, int worldIndex, ShipId shipSkin)
        {
            Application.targetFrameRate = 30;

            if (_touchController == null && !_loading)
            {
                _loading = true;
                // The object is activated before StartCoroutine because Unity cannot start
                // coroutines on an inactive object. The fields below are still set before
                // SetupWorldmap reads them, since the coroutine pauses at the scene load first.
                gameObject.SetActive(true);
                StartCoroutine(LoadWorldmapScene(worldId));
                _worldIndex = worldIndex;
                _shipSkin = shipSkin;
            }
        }
        #endregion

        /// <summary>
        /// Does nothing before the map has loaded; afterwards it re-sends the drag limit, the
        /// unlock flag and the node data.
        /// </summary>
        public override void Refresh()
        {
            if (_touchController)
            {
                _touchController.maxLevelIndex = GetMaxLevelIndex();
                _touchController.nextWorldIsUnlocked = nextWorldIsUnlocked;
            }
            
            if (_nodesContainer)
            {
                _nodesContainer.SetLevelData(levelNodeVOs);
            }
        }

        #region private Methods


        IEnumerator LoadWorldmapScene(String worldId)
        {
            // Makes the cover opaque so the map is hidden while it loads.
            SetCoverTransparency(1f);

            LogOtherScenesStillLoaded(worldId);

            AsyncOperation async = SceneManager.LoadSceneAsync(worldId, LoadSceneMode.Additive);

            yield return async;

            string worldRootObjectName = worldId + "_root";
            _worldMapRoot = GameObject.Find(worldRootObjectName);

            if (_worldMapRoot != null)
            {
                SetupWorldmap();
                // The world id is stored only when the root is found, so OnDisable unloads only a
                // map that set up.
                _worldId = worldId;
            }
            else
            {
                Log.Error("WorldMapView: Worldmap root object not found >" + worldRootObjectName + "<");
            }
        }

        // load more than one map at the same time can cause major issues like crashes and visual glitches
        private void LogOtherScenesStillLoaded(string worldId)
        {
            int count = SceneManager.sceneCount;

            for (int i = 0; i < count; i++)
            {
                Scene currentScene = SceneManager.GetSceneAt(i);
                if (currentScene.name.Contains("world"))
                {
                    Log.ErrorFormat("Worldmap: try loading scene {0} while {1} not unloaded !", worldId, currentScene.name);
                }
            }
        }

        /// <summary>
        /// The controller is fetched first because GetMaxLevelIndex reads its positionForLevel.
        /// WorldMapSetup.Init is called last, directly or after the content loader finishes, and
        /// the controller's own Setup waits for it.
        /// </summary>
        void SetupWorldmap()
        {
            _touchController = _worldMapRoot.GetComponent<WorldMapTouchController>();
            _touchController.maxLevelIndex = GetMaxLevelIndex();
            _touchController.nextWorldIsUnlocked = nextWorldIsUnlocked;

            _touchController.onSetupComplete += OnSetupComplete;
            _touchController.onShipReachedTarget += OnShipReachedTarget;

            _nodesContainer = _worldMapRoot.GetComponent<LevelNodesContainer>();
            _nodesContainer.onLevelClicked += OnLevelClicked;
            _nodesContainer.friendData = friendsData;
            _nodesContainer.currentWorldIndex = _worldIndex;
            _nodesContainer.SetLevelData(levelNodeVOs);
            _nodesContainer.highestLevelIndex = highestPlayableLevel;

            // check if there's content to load
            // currently there's no need to if we don't load additional content and worldmap scenes are still in the project
            // this won't be needed with bundles.
            WorldMapContentLoader loader = (WorldMapContentLoader)FindObjectOfType(typeof(WorldMapContentLoader));
            if (loader != null)
            {
                loader.LoadContent(worldContentPath, () => { _worldMapRoot.GetComponent<WorldMapSetup>().Init(_shipSkin.ToString()); }, null);
            }
            else
            {
                _worldMapRoot.GetComponent<WorldMapSetup>().Init(_shipSkin.ToString());
            }
        }

        /// <summary>
        /// An unlocked next world uses the node count, which makes the controller's drag limit
        /// endPosition. Otherwise it uses highestPlayableLevel; for example, 4 limits dragging to
        /// positionForLevel[4].
        /// </summary>
        int GetMaxLevelIndex()
        {
            int maxLevelIndex;
            if (nextWorldIsUnlocked)
            {
                maxLevelIndex = _touchController.positionForLevel.Length;
            }
            else
            {
                maxLevelIndex = highestPlayableLevel;
            }
            return maxLevelIndex;
        }

        /// <summary>
        /// Only enables the image; FadeCoverIn is what disables it again.
        /// </summary>
        void SetCoverTransparency(float obj)
        {
            if (obj > 0)
            {
                worldMapCover.enabled = true;
            }

            obj = Mathf.Clamp01(obj);

            worldMapCover.color = new Color(0, 0, 0, obj);
        }

        /// <summary>
        /// Unsubscribes so this runs once per load; dragging stays locked until the opening flight
        /// ends.
        /// </summary>
        void OnSetupComplete()
        {
            _touchController.onSetupComplete -= OnSetupComplete;

            DisableDragInput();
            EnableNodeClicking();
            StartCoroutine(InitAutopilot());

            _loading = false;
            _onWorldMapLoadComplete();

            StartCoroutine(FadeCoverIn());
        }

        /// <summary>
        /// Holds the dark tint for flightAnimationDelay, then fades over 2 s for Intro or 0.2 s
        /// otherwise.
        /// </summary>
        IEnumerator FadeCoverIn()
        {
            worldMapCover.color = FADE_IN_START_COLOR;
            worldMapCover.enabled = true;

            yield return new WaitForSeconds(flightAnimationDelay);

            float time = 0,
                duration = flightAnimation == FlightAnimation.Intro ? FADE_IN_DURATION_INTRO : FADE_IN_DURATION_DEFAULT;

            WaitForEndOfFrame delay = new WaitForEndOfFrame();

            while (time < duration)
            {
                time += Time.deltaTime;
                worldMapCover.enabled = true;
                worldMapCover.color = Color.Lerp(FADE_IN_START_COLOR, FADE_IN_END_COLOR, (time) / duration);
                yield return delay;
            }
            worldMapCover.enabled = false;
        }

        /// <summary>
        /// Unsubscribes because the controller raises this every frame past its threshold, so it is
        /// forwarded once.
        /// </summary>
        void OnNextWorldReached()
        {
            DisableDragInput();
            DisableNodeClicking();
            _touchController.nextWorldReached -= OnNextWorldReached;
            _onNextWorldReached();
        }

        void OnPreviousWorldReached()
        {
            DisableDragInput();
            DisableNodeClicking();
            _touchController.previousWorldReached -= OnPreviousWorldReached;
            _onPreviousWorldReached();
        }

        IEnumerator InitAutopilot()
        {
            // True only in the first world with one playable level, a start level of 1 and a level
            // just won.
            bool isFirstSession = _worldIndex == 0 && highestPlayableLevel == 1 && startLevel == 1 && levelJustGotWon;
            if (isFirstSession)
            {
                _nodesContainer.HideNode(0);
            }

            Log.InfoFormat("Init Autopilot -- Level: {0}, Flightpath: {1}", startLevel, flightAnimation);

            switch (flightAnimation)
            {
                case FlightAnimation.Full:
                    DisableDragInput();
                    // Full places the ship one node back (startPosition for level 0) and flies it
                    // forward.
                    _touchController.SetShipToLevelPosition(Math.Max(-1, startLevel - 1));
                    yield return new WaitForSeconds(DELAY_STARS_POP_UP);
                    _touchController.AnimateShipToTargetLevel(startLevel);
                    break;

                case FlightAnimation.Single:
                    DisableDragInput();
                    // Single also shows the stars before a bouncy flight to the start level.
                    _touchController.SetShipToLevelPosition(startLevel - 1);
                    yield return new WaitForSeconds(flightAnimationDelay);
                    _nodesContainer.ShowStarsAnimation();
                    yield return new WaitForSeconds(DELAY_STARS_POP_UP);
                    _touchController.AnimateShipToTargetLevel(startLevel, Equations.BackEaseInOutLight);
                    break;

                case FlightAnimation.None:
                    // None places the ship without an autopilot, so drag is enabled here instead
                    // of on arrival.
                    _touchController.SetShipToLevelPosition(startLevel);
                    EnableDragInput();
                    break;

                case FlightAnimation.Intro:
                    DisableDragInput();
                    _touchController.SetShipToLevelPosition(-1);
                    yield return new WaitForSeconds(flightAnimationDelay);
                    // Intro starts from startPosition and never targets beyond node 1; the first
                    // session flies linearly with the 1.5 multiplier, shortening the duration.
                    startLevel = Math.Min(1, startLevel);
                    
                    if (isFirstSession)
                    {
                        _touchController.temporarySpeedMultiplier = 1.5f;
                        _touchController.AnimateShipToTargetLevel(startLevel, Equations.Linear);
                    }
                    else
                    {
                        _touchController.AnimateShipToTargetLevel(startLevel);
                    }
                    break;

                case FlightAnimation.End:
                    DisableDragInput();
                    // End starts at endPosition and flies back to the last node.
                    _touchController.position = _touchController.endPosition;
                    _touchController.AnimateShipToTargetLevel(_touchController.positionForLevel.Length-1);
                    break;
            }
            // World-transition actions are forwarded only from one second after the flight begins.
            Invoke("AddListenersDelayed", 1f);
        }

        private void AddListenersDelayed()
        {
            _touchController.nextWorldReached += OnNextWorldReached;
            _touchController.previousWorldReached += OnPreviousWorldReached;
        }

        /// <summary>
        /// These four helpers do nothing before load or after OnDisable clears the references.
        /// </summary>
        private void DisableDragInput()
        {
            if (_touchController != null)
            {
                _touchController.draggingLocked = true;
            }
        }

        private void DisableNodeClicking()
        {
            if (_nodesContainer != null)
            {
                _nodesContainer.acceptInput = false;
            }
        }

        private void EnableDragInput()
        {
            if (_touchController != null)
            {
                _touchController.draggingLocked = false;
            }
        }

        private void EnableNodeClicking()
        {
            if (_nodesContainer != null)
            {
                _nodesContainer.acceptInput = true;
            }
        }

        /// <summary>
        /// Removes every subscription, including the cover-transparency hook added on arrival, then
        /// unloads the scene and clears the loading flag.
        /// </summary>
        void OnDisable()
        {
            if (_touchController != null)
            {
                _touchController.onSetupComplete -= OnSetupComplete;
                _touchController.setCoverTransparency -= SetCoverTransparency;
                _touchController.nextWorldReached -= OnNextWorldReached;
                _touchController.previousWorldReached -= OnPreviousWorldReached;
                _touchController.onShipReachedTarget -= OnShipReachedTarget;
                _touchController = null;
            }

            if (_nodesContainer != null)
            {
                _nodesContainer.onLevelClicked -= OnLevelClicked;
                _nodesContainer = null;
            }
            if (_worldId != null)
            {
                SceneManager.UnloadScene(_worldId);
            }
            _worldMapRoot = null;
            _loading = false;
        }

        void OnLevelClicked(int index)
        {
            DisableDragInput();
            DisableNodeClicking();
            _onLevelClicked(index);
        }

        /// <summary>
        /// Cover fading from drags is hooked only after a flight ends. When an unlock plays for
        /// startLevel, drag input returns 2 s later.
        /// </summary>
        void OnShipReachedTarget()
        {
            float delay = 0;

            if (isAnimatingUnlock)
            {
                _nodesContainer.UnlockNodeAnimation(startLevel);
                delay = Mathf.Max(delay, DELAY_UNLOCK_NODE);
            }

            _touchController.setCoverTransparency += SetCoverTransparency;
            StartCoroutine(ShipReachedTargetDelayed(delay));
        }

        IEnumerator ShipReachedTargetDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            EnableDragInput();
            _onShipReachedTarget();
        }

        #endregion


        /// <summary>
        /// Forwards to the first WorldMapCamera found, if any.
        /// </summary>
        public void SetOrientation(ScreenOrientation orientation)
        {
            WorldMapCamera worldCamera = FindObjectOfType<WorldMapCamera>();
            if (worldCamera != null)
            {
                worldCamera.SetOrientation(orientation);
            }
        }
    }
}
