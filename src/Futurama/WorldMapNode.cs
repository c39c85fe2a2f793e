/*
 * Drives a single level node on the world map. UpdateNode stores the node's data and picks one of
 * three button states, and the label text is written in the next Update. Star counts go to the
 * Animator either instantly or, for a just-won level, later through ShowStarsAnimation. Up to four
 * friend pictures are fanned out by rotation. One static particle object, shared by all nodes, is
 * moved under whichever node is activated, and its emission switches on after half a second.
 * AnimateUnlock plays the unlock trigger and then switches the node to the unlocked look.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class WorldMapNode : MonoBehaviour
	{
		/// <summary>Defines nodes various states</summary>
		public enum ButtonState
		{
			Unlocked,
			Unlockable,
			Locked,
		}

		private const string TRIGGER_UNLOCK = "unlock";
		private const string TRIGGER_PRESS = "press";
		/// <summary>
		/// The two star names are Animator integer parameters set with SetInteger, not triggers.
		/// </summary>
		private const string TRIGGER_STARS = "amountOfStars";
		private const string TRIGGER_STARS_INSTANT = "setStarsInstantly";

		private const int MAX_FRIENDS_TO_SHOW = 4;
		private const float SHOW_STARS_DELAY = 1f;

		private int _id;

		public int id
		{
			get
			{
				return _id;
			}
		}

        public TMPro.TextMeshPro textMesh;

        public GameObject topLeft;
        public GameObject bottomRight;
        public GameObject unlockedButton;
        public GameObject unlockableButton;
        public GameObject lockedButton;
        public GameObject nodeBase;
        public GameObject releaseDateIcon;
        public Dictionary<string, WorldMapNodeUserPic> friends;
        public Animator nodeAnimationController;
	    public GameObject particlePrefab;

        private string _label;
	    private bool _labelUpdated;
		private bool _showUnlock;
		private bool _showStarsAnimation;
		private int _amountStars;

        public GameObject friendsContainer;
        public GameObject userPicPrefab;

        public GameObject collectiblesContainer;

        /// <summary>
        /// Falls back to the first TextMeshPro in the children. "01" stays shown only until Update
        /// writes the real label.
        /// </summary>
        void Start()
        {
	        if (textMesh == null) {
		        textMesh = GetComponentInChildren<TMPro.TextMeshPro> ();
	        }
            
	        if (textMesh != null) {
		        textMesh.text = "01";
	        }

	        Active(false);
        }

		/// <summary>
		/// Re-applies the instant star count every time the node is enabled, unless a star
		/// animation is still pending.
		/// </summary>
		private void OnEnable ()
		{
			if (!_showStarsAnimation) {
				nodeAnimationController.SetInteger (TRIGGER_STARS_INSTANT, _amountStars);
			}
		}

	    public void UpdateNode(int index, LevelNodeVO levelNodeVO)
	    {
		    _id = index;
		    _label = levelNodeVO.label;
	        _labelUpdated = false;

			_showUnlock = levelNodeVO.showUnlock;

			// Collection levels always show zero stars.
			_amountStars = !levelNodeVO.showCollectibles ? levelNodeVO.starsAmount : 0;
			_showStarsAnimation = levelNodeVO.animateStarsEarned;
			// When stars are to be animated, the instant value is skipped so that
			// ShowStarsAnimation can animate it later. It is also skipped while the Animator is
			// inactive, and OnEnable sets it then.
			if (nodeAnimationController.isActiveAndEnabled && !levelNodeVO.animateStarsEarned)
			{
				nodeAnimationController.SetInteger (TRIGGER_STARS_INSTANT, _amountStars);
			}

		    collectiblesContainer.SetActive(levelNodeVO.showCollectibles);
			SetState(GetButtonState(levelNodeVO));
	    }

		public void ShowStarsAnimation ()
		{
			if (gameObject.activeInHierarchy && _showStarsAnimation) {
				nodeAnimationController.SetInteger (TRIGGER_STARS, _amountStars);
				_showStarsAnimation = false;
			}
		}

		/// <summary>
		/// Reads _showUnlock, so UpdateNode must set that field before calling this. A time lock
		/// wins over everything and gives Locked. An unlocked node that is not waiting for an
		/// unlock animation is Unlocked. Every other node, including the one about to animate its
		/// unlock, is Unlockable.
		/// </summary>
		private ButtonState GetButtonState (LevelNodeVO levelNodeVO)
		{
			ButtonState state = ButtonState.Unlocked;
			if (levelNodeVO.showTimeLocked) {
				state = ButtonState.Locked;
			} else {
				state = levelNodeVO.isUnlocked && !_showUnlock? ButtonState.Unlocked : ButtonState.Unlockable;
			}

			return state;
		}

        /// <summary>
        /// Skips null data, ids that are already shown and null sprites. The container's rotation
        /// is still updated in those cases.
        /// </summary>
        public void AddFriend(FriendProgressData friendData, Sprite sprite)
        {
            if(friends == null)
            {
                friends = new Dictionary<string, WorldMapNodeUserPic>();
            }

            // Dictionary entries are counted rather than children, since pictures passed to Destroy
            // stay children until the end of the frame.
            if(friends.Count >= MAX_FRIENDS_TO_SHOW)
            {
                return;
            }

            if (friendData != null && !friends.ContainsKey(friendData.id) && sprite != null)
            {
                GameObject circle = GameObject.Instantiate(userPicPrefab);
                circle.transform.SetParent(friendsContainer.transform);
                circle.transform.localPosition = Vector3.zero;
				circle.transform.localScale = Vector3.zero;
				circle.transform.localRotation = Quaternion.identity;
                WorldMapNodeUserPic userPic = circle.GetComponent<WorldMapNodeUserPic>();
                userPic.SetUserPic(sprite);
                friends.Add(friendData.id, userPic);
				// Each new picture is turned 25° further than the last one: 0, 25, 50 and 75
				// degrees for four friends.
				circle.transform.Rotate(Vector3.back, 25 * (friends.Count - 1),Space.Self);

				// Grows from zero to full scale over one second.
				circle.transform.DOScale(Vector3.one, 1);
				
            }
			// Turns the whole container by -7° per friend about Vector3.back. For example, four
			// friends give -28°.
			friendsContainer.transform.localRotation = Quaternion.AngleAxis(-7*friends.Count, Vector3.back);

		}

	    /// <summary>
	    /// Hides every variant first, so exactly one button is visible afterwards. The label shows
	    /// only for the two unlocked-looking states, and the release-date icon only when Locked.
	    /// </summary>
	    void SetState (ButtonState newState)
	    {
		    unlockedButton.SetActive (false);
		    unlockableButton.SetActive (false);
		    lockedButton.SetActive (false);
		    releaseDateIcon.gameObject.SetActive (false);
		    textMesh.gameObject.SetActive(false);

		    switch (newState) {
			    case ButtonState.Unlocked:
				    textMesh.gameObject.SetActive(true);
				    unlockedButton.SetActive (true);
				    break;
			    case ButtonState.Unlockable:
				    textMesh.gameObject.SetActive(true);
				    unlockableButton.SetActive (true);
				    break;
			    case ButtonState.Locked:
				    lockedButton.SetActive (true);
				    releaseDateIcon.gameObject.SetActive (true);
				    break;
		    }
	    }

        /// <summary>
        /// Static, so one particle object is shared by every node and moved to whichever node was
        /// activated last.
        /// </summary>
        private static GameObject activeNodeParticles;

	    /// <summary>
	    /// Writes the label once after each UpdateNode, because UpdateNode clears _labelUpdated.
	    /// </summary>
	    void Update()
	    {
            if(!_labelUpdated && textMesh)
            {
                textMesh.text = _label;
                _labelUpdated = true;
            }
	    }

		/// <summary>
		/// Creates the particles only once, moves them under this node's base with a fixed offset
		/// and turns emission off. Invoke then turns emission on again by method name after 0.5 s,
		/// so renaming ActivateParticlesDelayed would silently break it.
		/// </summary>
		public void Active(bool active)
	    {
		    if (active)
		    {
			    if (!activeNodeParticles)
			    {
				    activeNodeParticles = Instantiate(particlePrefab);
			    }
			    
                if(activeNodeParticles) {
                    var emissionModule = activeNodeParticles.GetComponent<ParticleSystem>().emission;
		            emissionModule.enabled = false;
                    activeNodeParticles.transform.SetParent(nodeBase.transform, false);
				    activeNodeParticles.transform.localPosition = new Vector3(0f, -0.94f, 0f);
				    Invoke("ActivateParticlesDelayed", 0.5f);
                }
		    }
	    }

		public void ActivateParticlesDelayed()
		{
			var emissionModule = activeNodeParticles.GetComponent<ParticleSystem>().emission;
			emissionModule.enabled = true;
		}

	    public void SetVisible (bool active)
	    {
	        if (!active)
	        {
		        Active(false);
		    }

		    gameObject.SetActive(active);
	    }

		/// <summary>
		/// The dictionary is cleared right away even though Destroy is deferred, so AddFriend can
		/// add new pictures within the same frame.
		/// </summary>
		public void RemoveFriends ()
		{
			foreach (Transform userPic in friendsContainer.transform)
			{
				Destroy(userPic.gameObject);
			}

			if (friends != null) {
				friends.Clear();
			}

			friendsContainer.transform.localRotation = Quaternion.identity;
		}

	    public void OnSelect ()
	    {
		    if (nodeAnimationController) {
			    nodeAnimationController.SetTrigger (TRIGGER_PRESS);
		    }
	    }

	    /// <summary>
	    /// Does nothing unless UpdateNode set showUnlock.
	    /// </summary>
	    public void AnimateUnlock ()
	    {
		    if (_showUnlock) {
				StartCoroutine (AnimateUnlockTimed ());
		    }
	    }

	    /// <summary>
	    /// Fires the unlock trigger and switches the button to Unlocked 0.5 s later. Without an
	    /// Animator it does nothing.
	    /// </summary>
	    private IEnumerator AnimateUnlockTimed ()
	    {
		    if (nodeAnimationController) {
			    nodeAnimationController.SetTrigger (TRIGGER_UNLOCK);
			    yield return new WaitForSeconds (0.5f);
			    SetState (ButtonState.Unlocked);
		    }
	    }

		/// <summary>
		/// Clearing the static reference means the next Active(true) on any node instantiates a new
		/// particle object.
		/// </summary>
		void OnDestroy()
		{
			userPicPrefab = null;
			activeNodeParticles = null;
		}
	}
}
