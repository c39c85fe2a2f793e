/*
 * Moves a spaceship along an animated path on a world map. Its progress is a position value whose
 * clamped 0..1 form is written each frame into the path clip's normalizedTime and sampled. Drag
 * deltas build up a decaying speed that moves the position directly while dragging. When the drag
 * ends, or when AnimateShipToTargetLevel is called, an autopilot eases the position toward the
 * snap position of a chosen level node. The Setup coroutine must finish before Update does
 * anything, and it announces this through onSetupComplete. Movement before the first node or past
 * the last drives a cover fade and raises the previous-world and next-world actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;
using Vexe.Runtime.Extensions;
using Alsanor.Unity;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
    public class WorldMapTouchController : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Ratio of speed to the distance left to the next node above which the target skips one
        /// more node; for example speed 0.5 with 0.004 left gives 125, so it skips.
        /// </summary>
        const int OVERSHOOT_POSITION_THRESHOLD = 100;

        /// <summary>
        /// Supplies drag sensitivity, rubber-band friction, speed multiplier and the minimum
        /// squared ship-to-camera distance; Awake asserts it is set.
        /// </summary>
        public WorldMapPathProperties properties;
        /// <summary>
        /// Builds the "&lt;world&gt;_animation" object name and the "&lt;world&gt;_path" clip name;
        /// the value "world00" turns off the backward fade.
        /// </summary>
        public string currentWorld;

        [NonSerialized]
        public Animation _animationComponent;

        /// <summary>
        /// Divides drag movement per frame and scales autopilot duration, so a larger value gives
        /// slower movement along the path.
        /// </summary>
        public float pathLength;
        /// <summary>
        /// Normalized position of each level node; the searches stop at the first entry greater
        /// than position, so entries are expected in ascending order.
        /// </summary>
        public float[] positionForLevel;
        /// <summary>
        /// Position for level index -1 and the initial position after Setup; also one end of the
        /// backward fade range.
        /// </summary>
        public float startPosition;

        /// <summary>
        /// These delegates default to empty lambdas so they can be invoked without a null check.
        /// </summary>
        public Action onSetupComplete = () =>
        { };

        public Action<float> setCoverTransparency = (a) =>
        { };

        public Action nextWorldReached = () =>
        { };

        public Action previousWorldReached = () =>
        { };

        /// <summary>
        /// Raised by UpdateAnimationPosition once the autopilot's time passes its duration.
        /// </summary>
        Action _onShipReachedTarget = () =>
        { };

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

        /// <summary>
        /// While true, OnDrag and OnEndDrag ignore input and the previous-world action is not
        /// raised.
        /// </summary>
        public bool draggingLocked
        {
            get;
            set;
        }

        public bool nextWorldIsUnlocked
        {
            get;
            set;
        }

        public float position
        {
            get;
            set;
        }

        /// <summary>
        /// Highest node index the player may drag toward; Awake sets it to the node count and the
        /// owning view may overwrite it. Read by maxDragPosition and SetCurrentNodeByMoveDirection.
        /// </summary>
        public int maxLevelIndex
        {
            private get;
            set;
        }

        public float animationPosition
        {
            get
            {
                return GetFrameFromNormalisedTime(position);
            }
        }

        LevelNodesContainer levelNodes
        {
            get;
            set;
        }

        private bool _isCurrentlyDragging;
        /// <summary>
        /// Multiplier from 0 to 1 on drag movement; it is 1 inside the allowed range and shrinks as
        /// the drag pushes past maxDragPosition.
        /// </summary>
        private float _rubberFactor;
        /// <summary>
        /// Signed drag velocity; it decays by 10% each frame and its sign picks the target search
        /// direction.
        /// </summary>
        private float _speed;
        private float _tempSpeedMultiplier = 1f;
        /// <summary>
        /// Autopilot target; Update does nothing while it is negative.
        /// </summary>
        private float _currentSnapPosition;
        /// <summary>
        /// -100 is below any real index, so the first SetCurrentLevelIndex call, even with -1,
        /// counts as a change and sets the snap position.
        /// </summary>
        private float _currentLevelIndex = -100f;
        private float _time;
        private float _autoPilotOrigin;
        private float _duration;
        /// <summary>
        /// Lets the reached-target event fire only once per autopilot run.
        /// </summary>
        private bool _autopilotActive;
        public float endPosition = 1f;
        private AnimationState _pathAnimation;
        private SpaceshipView _spaceship;
        private GameObject _spaceshipAnimationContainer;
        private Transform _mainCameraTransform;

        /// <summary>
        /// Called as (time, duration, start, change), with start 0 and the origin added afterwards.
        /// </summary>
        private EquationDelegate currentEasing
        {
            get;
            set;
        }

        #region MonoBehaviour
        /// <summary>
        /// Requires a LevelNodesContainer on the same object; the node count becomes the default
        /// drag limit.
        /// </summary>
        void Awake()
        {
            _setupComplete = false;
            levelNodes = GetComponent<LevelNodesContainer>();
            maxLevelIndex = levelNodes.nodes.Count;
            Log.Assert(properties != null, "WorldMapTouchController : Map Properties are missing !");
        }

        void Start()
        {
            Application.targetFrameRate = 30;
            _isCurrentlyDragging = false;
            draggingLocked = false;
            currentEasing = Equations.CubicEaseOut;
            StartCoroutine(Setup());
        }

        /// <summary>
        /// Drag limit taken from maxLevelIndex. With 5 nodes: maxLevelIndex 3 gives
        /// positionForLevel[3]; 5 or more gives endPosition; 0 or less gives positionForLevel[0].
        /// </summary>
        float maxDragPosition
        {
            get
            {
                int unlockedNodeCount = maxLevelIndex;
                float value = positionForLevel[0];

                if (unlockedNodeCount > 0)
                {
                    if (unlockedNodeCount < positionForLevel.Length)
                    {
                        value = positionForLevel[unlockedNodeCount];
                    }
                    else
                    {
                        value = endPosition;
                    }
                }

                return value;
            }
        }

        bool _setupComplete;

        /// <summary>
        /// Order matters: wait for WorldMapSetup.done, then retry each frame to find the animation
        /// object, resolve the clip, then poll for the spaceship. Only after that are the position
        /// and _setupComplete set, which Update waits on.
        /// </summary>
        IEnumerator Setup()
        {
            var worldMapSetup = gameObject.GetComponent<WorldMapSetup>();
            yield return new WaitForEndOfFrame();
            while (!worldMapSetup.done)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!_animationComponent)
            {
                while (!_animationComponent)
                {
                    SetupAnimationComponent();
                    yield return new WaitForEndOfFrame();
                }
            }

            SetupPathAnimationClip();

            while (_spaceship == null)
            {
                _spaceship = GameObject.FindObjectOfType<SpaceshipView>();
                yield return new WaitForEndOfFrame();
            }

            // The ship's parent is the animated container that LimitShipPosition re-attaches it
            // to.
            _spaceshipAnimationContainer = _spaceship.transform.parent.gameObject;
            _mainCameraTransform = GameObject.FindWithTag("MainCamera").transform;

            position = startPosition;

            // Hides the "nodes_grp" object if the scene has one.
            var placeholderNodes = GameObject.Find("nodes_grp");
            if (placeholderNodes) placeholderNodes.SetActive(false);

            SampleAnimationPosition(-1);

            _setupComplete = true;

            // SlowUpdate starts only now, because GetClosestNode and the node highlight need a
            // complete setup.
            StartCoroutine(SlowUpdate());
            onSetupComplete();
        }

        #endregion

        public void OnDrag(PointerEventData eventData)
        {
            if (draggingLocked) return;
            _isCurrentlyDragging = true;
            var deltaPos = eventData.delta;
            // Vertical movement as a fraction of screen height; dragging down moves forward. For
            // example, delta.y -50 on a 1000-pixel screen with sensitivity 2 gives 0.1.
            var deltaValue = -deltaPos.y / Screen.height * properties.draggingSensitivity;

            // Per-second magnitude carrying the drag direction's sign; 0.1 over a 1/30 s frame
            // gives 3, which is added to _speed after scaling.
            var deltaTime = Math.Abs(deltaValue / Time.deltaTime) * Math.Sign(-eventData.delta.y);
            var distanceFromEnd = maxDragPosition - position;

            // Past the limit, dragging further forward multiplies a positive delta by a negative
            // distance and lowers the factor; dragging back raises it. Too close to the camera the
            // factor drops to 0 and movement stops.
            if (distanceFromEnd < 0)
            {
                _rubberFactor += deltaValue * (distanceFromEnd * properties.rubberBandDistanceFriction);
                _rubberFactor = Mathf.Clamp01(_rubberFactor);
                var sqrDistanceToCamera = (_spaceship.transform.position - _mainCameraTransform.position).sqrMagnitude;
                if (sqrDistanceToCamera < properties.minSqrtShipCameraDistance)
                {
                    _rubberFactor = 0;
                }
            }
            else
            {
                _rubberFactor = 1;
            }
            _speed += deltaTime * properties.speedMultiplier;
        }

        /// <summary>
        /// Hands over to the autopilot toward the node that SetCurrentNodeByMoveDirection picked
        /// during the drag.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (!draggingLocked)
            {
                _rubberFactor = 1;
                _isCurrentlyDragging = false;
                InitAutopilot();
            }
        }

        /// <summary>
        /// Past the limit the ship is moved under this transform, keeping its world pose. Back in
        /// range it returns to the animation container with its local transform reset, so it sits
        /// on the path again.
        /// </summary>
        void LimitShipPosition()
        {
            float distanceFromEnd = maxDragPosition - position;

            if (distanceFromEnd < 0)
            {
                if (_spaceship.transform.parent != transform)
                {
                    _spaceship.transform.SetParent(transform, true);
                }
            }
            else if (_spaceshipAnimationContainer && _spaceship && _spaceship.transform.parent != _spaceshipAnimationContainer.transform)
            {
                _spaceship.transform.SetParent(_spaceshipAnimationContainer.transform, true);
                _spaceship.transform.localPosition = Vector3.zero;
                _spaceship.transform.localRotation = Quaternion.identity;
                _spaceship.transform.localScale = Vector3.one;
            }
        }

        #region helper methods

        /// <summary>
        /// Directly set ship to levelIndex without animation
        /// </summary>
        public void SetShipToLevelPosition(int targetLevel)
        {
            // Updates the snap target first, so a later autopilot run aims at this node.
            SetCurrentLevelIndex(targetLevel);
            
            if (targetLevel < 0)
            {
                position = startPosition;
            }
            else
            {
                // Indices past the array clamp to the last node, unlike SetCurrentLevelIndex,
                // which maps them to endPosition.
                position = targetLevel >= positionForLevel.Length ? positionForLevel[positionForLevel.Length - 1] : positionForLevel[targetLevel];
            }

            SampleAnimationPosition(-1);
        }

        /// <summary>
        /// Animates ship to targetLevel
        /// </summary>
        public void AnimateShipToTargetLevel(int targetLevel, EquationDelegate equationToUse = null)
        {
            currentEasing = equationToUse == null ? Equations.CubicEaseOut : equationToUse;
            SetCurrentLevelIndex(targetLevel);
            InitAutopilot();
        }

        void FadeToBlackAndMoveToNextWorld()
        {
            // Transparency is the fraction covered between the last node and endPosition. With the
            // last node at 0.9, endPosition 1 and position 0.99, it gives 0.9 and raises
            // nextWorldReached. This runs every frame, so the action repeats while the value stays
            // at or above 0.9.
            float endStart = positionForLevel[positionForLevel.Length - 1];

            float remainingDistance = Mathf.Max(0, position - endStart);

            float distanceToEnd = endPosition - endStart;

            float transparency = Mathf.Max(remainingDistance / distanceToEnd, 0);

            if (transparency > 0)
            {
                setCoverTransparency(transparency);
                if (transparency >= 0.9f)
                {
                    nextWorldReached();
                }
            }
        }

        void FadeToBlackAndMoveToPrevWorld()
        {
            // Ratio of the distance from the first node to the span from the first node to
            // startPosition. With the first node at 0.1, startPosition 0 and position 0.005, it
            // gives 0.95. Positions beyond the first node give a negative value and are ignored.
            float startDistance = positionForLevel[0];

            float remainingDistance = position - startDistance;

            float distanceToEnd = startPosition - startDistance;

            float transparency = remainingDistance / distanceToEnd;

            if (transparency > 0)
            {
                setCoverTransparency(transparency);
                if (transparency >= 0.9f && !draggingLocked)
                {
                    previousWorldReached();
                }
            }
        }

        /// <summary>
        /// Clamps out-of-range indices to 0 and 1, not to startPosition and endPosition.
        /// </summary>
        public float GetNormalizedNodePosition(int index)
        {
            if(index < 0)
            {
                return 0;
            }
            if (index < positionForLevel.Length)
            {
                return positionForLevel[index];
            }

            return 1;
        }
        #endregion

        #region Update handling
        void Update()
        {
            if (_setupComplete)
            {
                // A negative snap position stops movement, fades and world actions altogether.
                if (_currentSnapPosition >= 0)
                {
                    UpdateAnimationPosition();
                    LimitShipPosition();

                    if (currentWorld.Equals("world00") == false)
                    {
                        FadeToBlackAndMoveToPrevWorld();
                    }

                    // The forward fade runs only once the target index is the last node or beyond.
                    if (nextWorldIsUnlocked && _currentLevelIndex > positionForLevel.Length - 2)
                    {
                        FadeToBlackAndMoveToNextWorld();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the node highlight every half second until OnDestroy stops the coroutines.
        /// </summary>
        IEnumerator SlowUpdate()
        {
            WaitForSeconds delay = new WaitForSeconds(0.5f);
            while (true)
            {
                UpdateActiveLevelNode();
                yield return delay;
            }
        }

        public float AnimationFrameCount()
        {
            if (_animationComponent == null || _animationComponent.clip == null)
            {
                Log.Warning("Missing Animation !");
                return 0;
            }
            // Frame count is frameRate times length; for example, 30 fps over 4 s gives 120.
            return _animationComponent.clip.frameRate * _animationComponent.clip.length;
        }

        /// <summary>
        /// Chooses the snap target while dragging. At or past the drag limit the target is
        /// maxLevelIndex. Moving forward picks the first node ahead, or index Length (endPosition)
        /// if none is ahead. Moving backward picks the node just behind, or the last node if none
        /// is ahead. A near-zero speed picks the closest node.
        /// </summary>
        void SetCurrentNodeByMoveDirection()
        {
            int targetLevelIndex = -1;

            if (position >= maxDragPosition)
            {
                targetLevelIndex = maxLevelIndex;
            }
            else if (_speed > 0.01f)
            {
                targetLevelIndex = positionForLevel.Length;
                for (int i = 0; i < positionForLevel.Length; i++)
                {
                    if (positionForLevel[i] > position)
                    {
                        targetLevelIndex = i;

                        // Evaluate overshoot:
                        if (_speed / (positionForLevel[i] - position) > OVERSHOOT_POSITION_THRESHOLD)
                        {
                            // A fast fling skips one node but never beyond maxLevelIndex.
                            targetLevelIndex = Mathf.Min(maxLevelIndex, i + 1);
                        }
                        break;
                    }
                }
            }
            else if (_speed < -0.01)
            {
                targetLevelIndex = positionForLevel.Length - 1;
                for (int i = 0; i < positionForLevel.Length; i++)
                {
                    if (positionForLevel[i] > position)
                    {
                        targetLevelIndex = i - 1;

                        // With no node behind, the target is -1 and the distance is measured to 0.
                        var positionOfTargetIndex = targetLevelIndex < 0 ? 0 : positionForLevel[targetLevelIndex];
                        // Evaluate overshoot:
                        if (_speed / (positionOfTargetIndex - position) > OVERSHOOT_POSITION_THRESHOLD)
                        {
                            targetLevelIndex = Mathf.Max(i - 2, -1);
                        }
                        break;
                    }
                }
            }
            else
            {
                targetLevelIndex = GetClosestNode();
            }

            SetCurrentLevelIndex(targetLevelIndex);
        }

        /// <summary>
        /// Compares relative error |1 - position/node| rather than absolute distance. For position
        /// 0.3, node 0.25 gives 0.2 and node 0.4 gives 0.25, so 0.25 wins. It returns -1 for an
        /// empty array.
        /// </summary>
        int GetClosestNode()
        {
            var value = -1;
            var delta = 100f;
            float currentDelta = 0;
            for (int i = 0; i < positionForLevel.Length; i++)
            {
                currentDelta = Mathf.Abs(1 - (position / positionForLevel[i]));
                if (currentDelta < delta)
                {
                    delta = currentDelta;
                    value = i;
                }
            }
            return value;
        }

        /// <summary>
        /// enables currently playable node highlighting
        /// </summary>
        void UpdateActiveLevelNode()
        {
            levelNodes.SetCurrentActiveNode(GetClosestNode());
        }

        /// <summary>
        /// Repeated calls with the same index leave the snap position untouched.
        /// </summary>
        void SetCurrentLevelIndex(int index)
        {
            if (index != _currentLevelIndex)
            {
                _currentLevelIndex = index;
                if (index == -1)
                {
                    _currentSnapPosition = startPosition;
                }
                else if (index > positionForLevel.Length - 1)
                {
                    _currentSnapPosition = endPosition;
                }
                else
                {
                    _currentSnapPosition = positionForLevel[index];
                }
            }
        }


        /// <summary>
        /// Duration grows with distance: 0.1 × pathLength 100 × 0.05 × multiplier 1 ÷
        /// speedMultiplier 2 gives 0.25 s, with 0.1 s as the floor. Reading
        /// temporarySpeedMultiplier resets it, so a value set beforehand affects only this run.
        /// </summary>
        void InitAutopilot()
        {
            _time = 0;
            _autopilotActive = true;
            _autoPilotOrigin = position;
            _duration = Mathf.Abs(_currentSnapPosition - position) * pathLength * 0.05f * temporarySpeedMultiplier * (1f / properties.speedMultiplier);
            _duration = Mathf.Max(0.1f, _duration);
        }

        void UpdateAnimationPosition()
        {
            // While dragging, the target is re-chosen every frame and the position moves by
            // speed/pathLength scaled by the rubber factor.
            if (!draggingLocked && _isCurrentlyDragging)
            {
                SetCurrentNodeByMoveDirection();
                position += (1f / pathLength) * _speed * _rubberFactor;
                SampleAnimationPosition();

            }
            else if (_duration > 0)
            {
                // Time is clamped before the easing is evaluated, so the final frame lands exactly
                // on the snap position before the event fires.
                _time = Mathf.Clamp(_time, 0, _duration);
                position = _autoPilotOrigin + currentEasing(_time, _duration, 0, (_currentSnapPosition - _autoPilotOrigin));
                _time = _time + Time.deltaTime;

                if (_time > _duration && _autopilotActive)
                {
                    _speed = 0;
                    _duration = 0;
                    _autopilotActive = false;
                    _onShipReachedTarget();
                }
                SampleAnimationPosition();
            }
            // Speed decays on every frame, dragging or not, so it fades out after release.
            _speed *= 0.9f;
        }

        /// <summary>
        /// -1 means "use position"; any other value is sampled instead, clamped to 0..1.
        /// </summary>
        public void SampleAnimationPosition(float animationPosition = -1)
        {
            if (_pathAnimation == null)
            {
                SetupPathAnimationClip();
            }

            if (_pathAnimation && _animationComponent)
            {
                _pathAnimation.normalizedTime = (Mathf.Clamp01(animationPosition != -1 ? animationPosition : position));
                _pathAnimation.enabled = true;
                _pathAnimation.weight = 1.0f;
                _animationComponent.Sample();

                _pathAnimation.enabled = false; //turn off auto animation changes
            }
            else
            {
                Debug.LogWarning("Missing Animation Clip : " + string.Format("{0}_path", currentWorld));
            }
        }

        /// <summary>
        /// The getter returns the reciprocal and resets the stored value to 1, so setting 1.5 gives
        /// 0.667 once and then 1.
        /// </summary>
        public float temporarySpeedMultiplier
        {
            get
            {
                float returnValue = _tempSpeedMultiplier;
                _tempSpeedMultiplier = 1f;
                return 1 / returnValue;
            }
            set
            {
                _tempSpeedMultiplier = value;
            }
        }

        /// <summary>
        /// Returns 0 without a clip, so animationPosition is 0 before setup.
        /// </summary>
        float GetFrameFromNormalisedTime(float normalisedTime)
        {
            if (_animationComponent && _animationComponent.clip)
            {
                return normalisedTime * (_animationComponent.clip.length * _animationComponent.clip.frameRate);
            }
            return 0;

        }

        void SetupPathAnimationClip()
        {
            if (_animationComponent == null)
            {
                SetupAnimationComponent();
            }

            if (_animationComponent)
            {
                // Indexing the Animation by name gives the "<world>_path" state.
                _pathAnimation = _animationComponent[string.Format("{0}_path", currentWorld)];
            }
        }

        private void SetupAnimationComponent()
        {
            GameObject animationObject = GameObject.Find(string.Format("{0}_animation", currentWorld));
            if (animationObject)
            {
                _animationComponent = animationObject.GetComponent<Animation>();
                // Stops automatic playback so the path only moves through manual sampling.
                _animationComponent.playAutomatically = false;
                _animationComponent.Stop();
            }
        }

        void OnDestroy()
        {
            StopAllCoroutines();
        }
        #endregion
    }
}
