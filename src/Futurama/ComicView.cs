/*
 * Displays a comic and turns input into steps. StartComic loads the comic prefab, and
 * OnComicGameObjectLoaded attaches a Spine controller when the object has a SkeletonAnimation,
 * builds one navigation marker per step and raises onComicLoaded. A tap, or a left swipe longer
 * than MIN_DRAG_DISTANCE, raises onNextStep; the comic advances only when StartNextStep is called.
 * Each frame, Update fills the markers from the controller's progress and shows the tap hint while
 * the comic idles. Finishing, or the out animation, removes the markers and blocks input.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class ComicView : WireableView, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IComicView
    {
        /// <summary>
        /// Horizontal distance in pixels from the press point that a drag must exceed to count as a
        /// swipe.
        /// </summary>
        const float MIN_DRAG_DISTANCE = 50;

        public GameObject navigationItemPrefab;
        public GameObject navigationRoot;

        public Sprite navigationItemOn;
        public Sprite navigationItemOff;

        public ComicNavigationBackground navigationBackground;

        public GameObject tapIndicator;
        public GameObject contextMenuButton;

        private AssetService _assetService;
        private ComicBaseController _controller;
        private ComicNavigationItem[] _navigationItems;

        private GraphicRaycaster _graphicRaycaster;

        /// <summary>
        /// _hasSwiped marks a drag that already counted as a swipe, so the pointer-up that ends it
        /// is not also taken as a tap. _hasFinished blocks input and the tap hint once the comic is
        /// done.
        /// </summary>
        private bool _hasSwiped;
        private bool _hasFinished;

        public event Action<bool> onComicFinished = (a) => { };
        public event Action<float, int> onComicLoaded = (a, b) => { };
        public event Action<float, int> onNextStep = (a, b) => { };
        public event Action onContextMenu = () => { };
        public event Action onOutAnimation = () => { };

        private void Awake()
        {
            _assetService = GameObject.FindGameObjectWithTag("Services")
                .GetComponent<AssetService>();

            _graphicRaycaster = GetComponent<GraphicRaycaster>();

            contextMenuButton.SetActive(false);
        }

        private void OnEnable()
        {
            _graphicRaycaster.enabled = true;
        }

        private void Update()
        {
            if (tapIndicator != null)
            {
                tapIndicator.SetActive(ShouldShowTapIndicator());
            }

            if (_controller != null)
            {
                UpdateNavigationItems();
            }
        }

        private void UpdateNavigationItems()
        {
            // stepIndex counts from 1. With stepIndex 3 and five markers, markers 0 and 1 are
            // full, marker 2 shows the current progress, and markers 3 and 4 are empty.
            int index = _controller.stepIndex - 1;

            for (int i = 0; i < _navigationItems.Length; i++)
            {
                if (i < index)
                {
                    _navigationItems[i].SetProgress(1);
                }
                else if (i > index)
                {
                    _navigationItems[i].SetProgress(0);
                }
                else
                {
                    _navigationItems[i].SetProgress(_controller.GetStepProgress());
                }
            }
        }

        private bool ShouldShowTapIndicator()
        {
            return _controller != null && (_controller.GetComicState() == ComicBaseController.ComicState.Idle || _controller.GetComicState() == ComicBaseController.ComicState.IdleLooping) && !_hasFinished;
        }

        public void StartComic(string resourcePath, bool bundled, bool showContextMenu)
        {
            contextMenuButton.SetActive(showContextMenu);

            if (bundled)
            {
                // Bundled comics load and instantiate synchronously, so onComicLoaded fires before
                // StartComic returns.
                OnComicGameObjectLoaded(Instantiate(Resources.Load<GameObject>(resourcePath)));
            }
            else
            {
                _assetService.LoadResource(resourcePath, OnComicGameObjectLoaded, () =>
                {
                    Log.Warning("FAILED TO LOAD COMIC", resourcePath);
                    // A failed load is reported as a finish that was not skipped.
                    onComicFinished(false);
                });
            }
        }

        public void RestartComic()
        {
            _controller.Reset();
        }

        private void InitNavigation(int stepCount)
        {
            _navigationItems = new ComicNavigationItem[stepCount];
            for (int i = 0; i < stepCount; i++)
            {
                GameObject go = Instantiate(navigationItemPrefab);
                go.transform.SetParent(navigationRoot.transform, false);
                go.transform.localScale = Vector3.one;

                _navigationItems[i] = go.GetComponent<ComicNavigationItem>();

            }

            // Forces layout so the new markers have their anchored positions before Setup measures
            // them.
            Canvas.ForceUpdateCanvases();

            _graphicRaycaster.enabled = true;

            navigationBackground.gameObject.SetActive(true);
            navigationBackground.Setup(_navigationItems);
        }

        public void Cleanup()
        {
            if (_controller != null)
            {
                // The handlers are removed before the controller is destroyed, so its events no
                // longer reach this view.
                _controller.onFinished -= OnComicFinished;
                _controller.onOutAnimation -= OnOutAnimation;

                Destroy(_controller.gameObject);
                _controller = null;
            }

        }

        public void CleanupNavigation(bool disableInteraction = true)
        {
            if (disableInteraction)
            {
                // With the raycaster off, the view gets no pointer events until OnEnable,
                // InitNavigation or OnComicGameObjectLoaded turns it back on.
                _graphicRaycaster.enabled = false;
            }

            ComicNavigationItem[] items = navigationRoot.GetComponentsInChildren<ComicNavigationItem>();
            foreach (ComicNavigationItem item in items)
            {
                Destroy(item.gameObject);
            }

            navigationBackground.gameObject.SetActive(false);

            contextMenuButton.SetActive(false); // hide context menu if any when coming out of comic
        }

        public void OnComicGameObjectLoaded(GameObject comic)
        {
            comic.transform.localPosition = UnityEngine.Vector3.zero;

            if (comic.GetComponent<SkeletonAnimation>()) //is it a spine controller
            {
                _controller = comic.AddComponent<ComicSpineAnimationController>();
            }

            _controller.Reset();
            _controller.onFinished += OnComicFinished;
            _controller.onOutAnimation += OnOutAnimation;

            InitNavigation(_controller.stepCount);
            _graphicRaycaster.enabled = true;
            _hasFinished = false;

            // For ComicMediator, this ends the loading screen and sends start tracking.
            onComicLoaded(_controller.duration, _controller.stepCount);
        }

        public void OnSkip()
        {
            OnComicFinished(true);
        }

        public void OnComicFinished()
        {
            OnComicFinished(false);
        }

        private void OnOutAnimation()
        {
            // Removes the markers and blocks input, but neither marks the comic finished nor
            // raises onComicFinished.
            CleanupNavigation(true);
        }

        public void OnComicFinished(bool skipped)
        {
            _hasFinished = true;

            CleanupNavigation(true);

            onComicFinished(skipped);
        }

        public void OnContextMenu()
        {
            onContextMenu();
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_hasSwiped && _controller != null && !_hasFinished)
            {
                // Only horizontal movement counts; a right swipe past the limit sets _hasSwiped
                // without advancing.
                float distance = eventData.position.x - eventData.pressPosition.x;

                if (Mathf.Abs(distance) > MIN_DRAG_DISTANCE)
                {
                    _hasSwiped = true;
                    if (distance < 0)
                    {
                        NextStep();
                    }
                }
            }
        }

        public void OnBackbuttonPressed()
        {
            OnContextMenu();
        }

        public void OnEndDrag(PointerEventData eventData) { }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_hasSwiped && _controller != null && !_hasFinished)
            {
                // A release without a counted swipe is a tap and asks for the next step; after a
                // swipe, the release only clears the flag.
                NextStep();
            }
            else
            {
                _hasSwiped = false;
            }
        }

        public void OnPointerDown(PointerEventData eventData) { }

        private void OnDestroy()
        {
            navigationItemPrefab = null;
        }

        private void NextStep()
        {
            // This is the step's progress before advancing; ComicMediator treats a value below 1
            // as a step cut short.
            float previousProgress = _controller.GetStepProgress();

            if (_controller != null)
            {
                onNextStep(previousProgress, _controller.stepIndex);
            }
        }

        public void StartNextStep()
        {
            _controller.StartNextStep();
        }
    }
}
