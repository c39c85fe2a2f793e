/*
 * Scrollable meta map listing one folding panel per world, built from world data set by a
 * mediator. Refresh rebuilds the panels and records the selected world as both the loaded and the
 * selected index. Enabling the view animates the scroll toward the loaded world. Taps go through
 * SelectWorld, which folds and unfolds panels or reports a world choice, and hiding or disabling
 * the view folds the selection back to the loaded world.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Alsanor.Solvovio
{
	public class MetaMapView : MediatableView, IMetaMapView
	{

	    /// <summary>
	    /// Added to the snap position so the target is not pinned to the top edge.
	    /// </summary>
	    private readonly Vector2 SNAP_POSITION_OFFSET = new Vector2(0, 150);

        public event Action<int> onWorldSelected = delegate {};
	    public event Action<int, int> onLevelSelected = delegate {};
	    public event Action onWorldUnfold = delegate {};
	    public event Action onEnable = delegate {};

        public GameObject scrollView;
	    public GameObject worldPrefab;
	    public GameObject worldsContainer;
        public RectTransform scrollRect;
        public RectTransform scrollContent;
	    private List<MetaMapWorldView> _worldViews = new List<MetaMapWorldView>();
		Vector2 _originalLocalPointerPosition;
		Vector2 _originalPanelLocalPosition;

	    private bool _inTransition;
	    private int _loadedWorldIndex;
	    private int _selectedWorldIndex;

        /// <summary>
        /// The data properties below are write-only from outside and must all be set before
        /// Refresh, which reads them.
        /// </summary>
        public List<MetaMapMediator.WorldInfo> worldInfos { private get; set; }
        public string buttonText { private get; set; }
        public string buttonLockedText { private get; set; }
		public string comingSoonText { private get; set; }
		public string masteredText {private get; set; }
        public List<List<FriendProgressData>> friendsData { private get; set; }

        // MONO EVENTS

        void OnEnable()
	    {
	        onEnable();

		    // StartCoroutine needs an active object, so the intro scroll is started only when the
		    // view is active in the hierarchy.
		    if (gameObject.activeInHierarchy)
		    {
		        StartCoroutine(AnimateIntroScroll(.5f, .2f));
		    }
		}

		public void Refresh()
		{
			foreach (Transform child in worldsContainer.transform)
			{
				Destroy(child.gameObject);
				_worldViews = new List<MetaMapWorldView>();
			}

		    // Walks the infos backwards and inserts each view at the front, so _worldViews ends in
		    // the same order as worldInfos while the container's children run from last world to
		    // first; indexing _worldViews by world index elsewhere relies on worldInfos being
		    // ordered by worldIndex from zero.
		    for (var source = worldInfos.Count - 1; source >= 0; source--)
			{
				var info = worldInfos[source];
				var go = Instantiate(worldPrefab);
				go.transform.SetParent(worldsContainer.transform);
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;

			    var view = go.GetComponent<MetaMapWorldView>();
			    // Friend data is optional; a world without an entry gets no friends.
			    if (friendsData != null && info.worldIndex < friendsData.Count)
			    {
				    view.friends = friendsData[info.worldIndex];
			    }

			    view.Init(info, buttonText, buttonLockedText, comingSoonText, masteredText);

				_worldViews.Insert(0,view);

				if(info.selected)
				{
					_loadedWorldIndex = _selectedWorldIndex = info.worldIndex;
				}
			}
		}

		IEnumerator AnimateIntroScroll(float duration, float startDelay = 0)
		{
			float time = 0;
			var loopDelay = new WaitForEndOfFrame();

		    yield return new WaitForSeconds(startDelay);

		    // The target is read after the start delay, so it reflects the layout at that moment,
		    // and Vector2.Max keeps each component at or above the scroll limit.
		    var targetPosition = Vector2.Max(scrollListMaxTopPosition, GetWorldSnapTargetPosition());
			var startPosition = scrollContent.anchoredPosition;

			// Lerps from the current position for the given duration; the last step is followed by
			// an exact assignment because the loop can stop short of t = 1.
			while (time < duration)
			{
				scrollContent.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, time / duration);

				time += Time.deltaTime;
				yield return loopDelay;
			}

		    scrollContent.anchoredPosition = Vector2.Max(scrollListMaxTopPosition, targetPosition);
		}

		//UI EVENTS


		void OnDisable()
		{
		    // Stopping coroutines here keeps an interrupted intro scroll from resuming when the
		    // view is enabled again.
		    ResetSelectedWorldToLoadedWorld();

			StopAllCoroutines();
			_inTransition = false;
		}

		void OnItemSelected(int index)
		{
			// The tapped index is not used; the world chosen earlier through SelectWorld is
			// reported.
			if (_inTransition) return;

			onWorldSelected(_selectedWorldIndex);
		}

        // PRIVATE METHODS

        Vector2 scrollListMaxTopPosition { get { return -(scrollContent.sizeDelta - new Vector2(0,1920f)); } }

		Vector2 GetWorldSnapTargetPosition()
		{
			var worldView = _worldViews[_loadedWorldIndex];
			var levelNode = (RectTransform)worldView.transform;
            // In worlds with more than 25 levels, when the current level node is past level 25 the
            // snap targets that node instead of the top of the world panel.
            if (LevelDataProvider.LevelCountForWorld(_loadedWorldIndex) > 25)
            {
                var loadedLevelNode = worldView.levelContainer.GetCurrentLevelNode();
                if (loadedLevelNode && loadedLevelNode.levelIndex > 25)
                {
                    levelNode = (RectTransform)loadedLevelNode.transform;
                }
            }

            // Both positions are taken in the scroll rect's local space, so the difference is the
            // content offset that brings the node to the reference point, plus the fixed offset.
            return (Vector2)scrollRect.transform.InverseTransformPoint(scrollContent.transform.position) 
                - (Vector2)scrollRect.transform.InverseTransformPoint(levelNode.transform.position) + SNAP_POSITION_OFFSET;
		}

        void OnHidden()
		{
		    ResetSelectedWorldToLoadedWorld();
			scrollView.gameObject.SetActive(false);
		}

		void ResetSelectedWorldToLoadedWorld()
		{
			// When another world is unfolded, both panels are toggled without animation, closing
			// the selected one and reopening the loaded one.
			if (_selectedWorldIndex != _loadedWorldIndex)
			{
				_worldViews[_selectedWorldIndex].ToggleFold(false, true);
				_worldViews[_loadedWorldIndex].ToggleFold(false, true);
			}
			foreach(var view in _worldViews) view.SetLockedStateDisplayed(false);
			_selectedWorldIndex = _loadedWorldIndex;
		}

		//INTERFACE IMPLEMENTATION

		public void StartLevel(int worldIndex, int levelIndex)
		{
			onLevelSelected(worldIndex, levelIndex);
		}
	
		public void SelectWorld(int worldIndex)
		{
			var worldView = _worldViews[worldIndex];
			var prevWorldView = _worldViews[_selectedWorldIndex];

			// A tap on a different world either toggles the lock display for a date-locked or
			// coming-soon world, or folds the previous panel and unfolds the new one; the go-to
			// display is shown only when the new world is not the loaded one.
			if (worldIndex != _selectedWorldIndex)
			{
			    if (worldView.IsLockedByDate() || worldView.IsComingSoon())
			    {
			        worldView.ToggleLockedStateDisplayed();
			    }
			    else
			    {
					prevWorldView.ToggleFold(true, true);
				    worldView.ToggleFold(true, _loadedWorldIndex != worldIndex);
					_selectedWorldIndex = worldIndex;
                }

			    // Raised for every tap on a different world, including locked ones.
			    onWorldUnfold();
			}
			else if (_selectedWorldIndex != _loadedWorldIndex)
			{
                if (!worldView.IsLocked() && !worldView.IsLockedByDate() && !worldView.IsComingSoon())
	            {
	                onWorldSelected(_selectedWorldIndex);
	            }
			}

		    // Lock displays on all other worlds are cleared so at most the tapped world shows one.
		    for (var curWorld = 0; curWorld < _worldViews.Count; curWorld++)
		    {
		        if (curWorld == worldIndex)
		            continue;
		        _worldViews[curWorld].SetLockedStateDisplayed(false);
		    }
		}

        protected override void OnDestroy()
        {
            worldPrefab = null;
            base.OnDestroy();
        }
	}
}
