/*
 * One world panel on the meta map: its character, star progress, mastered badge, background and a
 * foldable list of level nodes. Init fills the panel from the world info and sets the world's full
 * height from its index, then either builds the level nodes for the selected world or starts
 * folded. ToggleFold swaps between full and folded height, animated or at once, and builds the
 * level nodes on the first unfold. Lock checks read the status stored by Init, so Init must run
 * before them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Solvovio;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Solvovio
{
    public class MetaMapWorldView : MonoBehaviour
    {
        /// <summary>
        /// Full heights: world 0 uses 720, world 1 uses 1200, worlds 2 to 12 use 1438, and worlds
        /// from index 13 use 2530.
        /// </summary>
        const float PREFFERED_HEIGHT_WORLD00    = 720;
        const float PREFFERED_HEIGHT_WORLD01    = 1200;
        const float PREFFERED_HEIGHT_WORLD      = 1438;
        const float PREFFERED_HEIGHT_WORLD_50	= 2530;

        const int FIRST_WORLD_WITH_50_LEVELS	= 13;

        /// <summary>
        /// _preferredHeight holds the unfolded height from InitLayout; _folded tracks the state the
        /// most recent toggle has moved to.
        /// </summary>
        float _preferredHeight;
        bool _folded;
        bool _lockedStateDisplayed;

        private MetaMapCharacter _metaMapCharacter;

        public MetaMapLevelContainer levelContainer;
        public LayoutElement layoutElement;

        public Image starProgressIcon;
        public TextMeshProUGUI starProgress;
        public Image starProgressBar;
        public Image starProgressBarBG;

        public Image backgroundImage;
        public Image masteredImage;

        public GameObject masteredFrame;
        
        public TextMeshProUGUI masteredLabel;

        MetaMapMediator.WorldInfo _info;

        /// <summary>
        /// Height of a folded panel and the length of the fold animation in seconds.
        /// </summary>
        float FOLD_DURATION 	= .2f;
        float FOLD_HEIGHT 		= 340;

        /// <summary>
        /// Objects shown only while the panel is unfolded.
        /// </summary>
        public List<GameObject> hideFolded = new List<GameObject>();

        public List<FriendProgressData> friends { private get; set; }

        public void Init(MetaMapMediator.WorldInfo info, string buttonText, string lockedText, string comingSoonText, string masteredText)
        {
            _info = info;
            _metaMapCharacter = GetComponentInChildren<MetaMapCharacter>();
            _metaMapCharacter.SetIndex(info.worldIndex, info.worldName, info.character);
            _metaMapCharacter.localizedName = info.localizedName;
            _metaMapCharacter.localizedButtonLabel = buttonText;
            _metaMapCharacter.localizedButtonLockedLabel = lockedText;
            _metaMapCharacter.localizedNameLockedLabel = comingSoonText;
			_metaMapCharacter.localizedComingSoonLabel = comingSoonText;
            _metaMapCharacter.localizedNameText = info.localizedName;
            _metaMapCharacter.comingSoonText = comingSoonText;
            _metaMapCharacter.lockedText = lockedText;
            _metaMapCharacter.SetLockState(info);

			//stars
			starProgress.text = string.Format("{0}/{1}", info.currentStars, info.totalStars);
			// Fill is the star ratio, for example 12 of 36 stars gives about 0.333.
			starProgressBar.fillAmount = ((float)info.currentStars / (float)info.totalStars);

			masteredLabel.text = masteredText;

			// A world counts as mastered when every star is collected; the progress widgets show
			// only for worlds neither mastered nor coming soon, and the mastered badge replaces
			// them.
			bool mastered = info.currentStars == info.totalStars;
			bool progress = !mastered && info.status != MetaMapMediator.WorldStatus.ComingSoon;
			starProgressIcon.gameObject.SetActive(progress);
			starProgress.gameObject.SetActive(progress);
			starProgressBar.gameObject.SetActive(progress);
			starProgressBarBG.gameObject.SetActive(progress);
			masteredFrame.SetActive(mastered);
			masteredLabel.gameObject.SetActive(mastered);
			masteredImage.gameObject.SetActive(mastered);

            InitLayout(info.worldIndex);

            levelContainer.InitWorldConnection(_info);

            // Only the selected world builds its level nodes now; the others start at the folded
            // height with their extra elements hidden.
            if (info.selected)
            {
                RefreshLevelNodes();
            }
            else
            {
                layoutElement.preferredHeight = FOLD_HEIGHT;
                ToggleAdditionalFoldElements(false);
                _folded = true;
            }

		    // Locked worlds are greyed out; unlocked worlds alternate white for even indices and
		    // light grey for odd ones.
		    if (info.HasAnyLock())
		    {
				backgroundImage.color = new Color(0.85f, 0.85f, 0.85f, 1);
            }
            else if((info.worldIndex % 2) == 0)
            {
				backgroundImage.color = new Color(1f, 1f, 1f,1f);

            }
            else
            {
				backgroundImage.color = new Color(0.92f, 0.92f, 0.92f,  1);
			}
        }
        
        void InitLayout(int worldIndex)
        {
            switch(worldIndex)
            {
                case 0: _preferredHeight = PREFFERED_HEIGHT_WORLD00; break;
                case 1: _preferredHeight = PREFFERED_HEIGHT_WORLD01; break;
                default:
                    if(worldIndex<FIRST_WORLD_WITH_50_LEVELS)
                        _preferredHeight = PREFFERED_HEIGHT_WORLD;
                    else
                        _preferredHeight = PREFFERED_HEIGHT_WORLD_50;
                    break;
            }

            layoutElement.preferredHeight = _preferredHeight;
        }

        public void SetLockedStateDisplayed(bool lockedState)
        {
            _lockedStateDisplayed = lockedState;
            // The lock display drives the character's selected flag directly.
            _metaMapCharacter.selected = lockedState;
        }

        public void ToggleLockedStateDisplayed()
        {
            SetLockedStateDisplayed(!_lockedStateDisplayed);
        }

        public bool IsLockedByDate()
        {
            return _info.status == MetaMapMediator.WorldStatus.LockedDate;
        }

        public bool IsLocked()
        {
            return _info.status == MetaMapMediator.WorldStatus.Locked;
        }

        public bool IsComingSoon()
        {
            return _info.status == MetaMapMediator.WorldStatus.ComingSoon;
        }

        /// <summary>
        /// Both paths read _folded before it flips on the following line; the coroutine runs
        /// synchronously until its first yield, so it still sees the old value.
        /// </summary>
        public void ToggleFold(bool animated = true, bool showGoTo = true)
        {
            if(animated)
                StartCoroutine(FoldAnimated(showGoTo));
            else
                Fold();
            
            _folded = !_folded;
            // Level nodes are built lazily the first time the panel unfolds.
            if (!_folded)
            {
                RefreshLevelNodes();
            }
        }

        // private

        void RefreshLevelNodes()
        {
            // Nodes are built only while the container is empty, so repeated unfolds keep the
            // existing nodes, friends and collectibles marker.
            if (levelContainer.transform.childCount == 0)
            {
                levelContainer.InitLevelNodes(_info);
                if (friends != null)
                {
                    levelContainer.AddFriends(friends);
                }

                // -1 means the world has no collectibles level.
                if (_info.collectiblesLevelIndex != -1)
                {
                    levelContainer.SetCollectiblesLevelIndex(_info.collectiblesLevelIndex);
                }
            }
        }

        IEnumerator FoldAnimated(bool showGoTo)
        {
            bool folded = _folded;

            // OPEN !
            if (folded)
            {
                if (showGoTo)
                {
                    _metaMapCharacter.selected = true;
                }

                yield return StartCoroutine(OpenClose(FOLD_HEIGHT, _preferredHeight, FOLD_DURATION));

                ToggleAdditionalFoldElements(folded);
            }
            // CLOSE
            else
            {
                _metaMapCharacter.selected = false;
                ToggleAdditionalFoldElements(folded);
                yield return StartCoroutine(OpenClose(_preferredHeight, FOLD_HEIGHT, FOLD_DURATION));
            }
        }

       void Fold()
        {
            bool folded = _folded;

            // OPEN !
            if (folded)
            {
                // The instant path sets the height at once, with no animation.
                layoutElement.preferredHeight = _preferredHeight;
            }
            // CLOSE
            else
            {
                if(_metaMapCharacter != null)
                    _metaMapCharacter.selected = false;
                
                layoutElement.preferredHeight = FOLD_HEIGHT;
            }

            ToggleAdditionalFoldElements(folded);
        }

        void ToggleAdditionalFoldElements(bool show)
        {

            if (!show)
            {
                // Hiding also hides the level container, while showing only reactivates the
                // hideFolded objects and leaves the container as it is.
                levelContainer.Hide();
            }
            foreach(var go in hideFolded)
            {
                go.SetActive(show);
            }
        }

        IEnumerator OpenClose(float from, float to, float duration)
        {
            float current = from;
            float time = 0;
            var delay = new WaitForEndOfFrame();

            // Mathf.Lerp clamps t to 1, so once time reaches the duration the height equals the
            // target exactly and the loop ends.
            while (current != to)
            {
                current = Mathf.Lerp(from, to, time / duration);
                layoutElement.preferredHeight = current;
                time = time + Time.deltaTime;

                yield return delay;
            }

            yield return null;
        }


        private void OnDestroy()
        {
            // Stops fold animations that would otherwise keep writing to the destroyed panel's
            // layout element.
            StopAllCoroutines();
        }
    }
}
