/*
 * Renders the level-lost screen: it shows the title, bubble, body, button and Facebook label
 * texts, the objective icons and the world background. It also forwards Retry, Close and
 * Collections button presses as events for the mediator. Collectibles setup, the character display
 * and the animator come from RoundEndBaseView. The IRoundEndBaseView members delegate to those
 * base methods or do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama {

    public class LostView : RoundEndBaseView, ILostView {

        #region Interface ILostView

        public event System.Action onRetry;
        public event System.Action onQuit;
        public event System.Action onCollections;

        public string objectivesDescriptionText { private get; set; }

        public string titleText { set { titleLabel.text = value; } }

        public string bubbleText { set { bubbleLabel.text = value; } }

        public string buttonText { set { buttonLabel.text = value; } }

        public string bodyText { set { bodyLabel.text = value; } }

        public string faceBookDescriptionText { set { facebookDescriptionLabel.text = value; } }

        #endregion

        public ObjectiveCollectionView objectivesRoot;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI bubbleLabel;
        public TextMeshProUGUI buttonLabel;
        public TextMeshProUGUI bodyLabel;
        public TextMeshProUGUI facebookDescriptionLabel;
		public WorldBackgroundComponent worldBackgroundComponent;

        public GameObject facebookButton;

        /// <summary>
        /// Sets up the collectibles panel from the base class before any mediator call reaches this
        /// view.
        /// </summary>
        void Awake() {
            InitCollectibles();
        }

		public void SetWorld(string worldId) {
			worldBackgroundComponent.SetWorld(worldId);
		}

        public void InitIcons(IList<ObjectiveProgress> progress) {
            objectivesRoot.UpdateProgressViews(progress);
        }

        public void SetObjectivesActive(bool active) {
            objectivesRoot.gameObject.SetActive(active);
        }

        public void SetFacebookButtonActive(bool active)
        {
            facebookButton.SetActive(active);
        }

        /// <summary>
        /// These are the UI button targets; each raises the matching event that LostMediator
        /// subscribes to in WireUp.
        /// </summary>
        public void OnRetry() {
            onRetry();
        }

        public void OnClose() {
            onQuit();
        }

        public void OnCollections() {
            onCollections();
        }

        /// <summary>
        /// Nothing happens unless the base class has marked collection progress active. The
        /// animated path runs a coroutine that starts after the given delay. The direct path shows
        /// the panel and re-enables the buttons at once.
        /// </summary>
        public void ShowCollectibles(bool animate, float delay) {
            if (_collectionProgressActive) {
                if (animate) {
                    StartCoroutine(AnimateShowCollectibles(delay));
                } else {
                    ShowCollectibles();
                    SetButtonsActive(true);
                }
            }
        }

        #region Interface IRoundEndBaseView

        /// <summary>
        /// The lost screen holds no progress bar and no particle emitter, so these two do nothing.
        /// </summary>
        public void AnimateProgressBarFillUp() {
        }

        public void SetParticleEmitter(bool active) {
        }

        public void SetAnimationBool(string property, bool value) {
            animator.SetBool(property, value);
        }

        /// <summary>
        /// The objectives row shows the progress; it has nothing to animate.
        /// </summary>
        public void InitProgress(IList<ObjectiveProgress> progress, bool animate, bool blackholeActive = false) {
            InitIcons(progress);
        }

        /// <summary>
        /// Explicit interface implementations that forward to the base-class methods of the same
        /// name.
        /// </summary>
        void IRoundEndBaseView.SetCharacter(string name, string nameTranslation, string skin, string expression) {
            SetCharacter(name, nameTranslation, skin, expression);
        }

        void IRoundEndBaseView.SetupCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService) {
            SetupCollectibles(data, audioService);
        }

        void IRoundEndBaseView.SetCollectiblesActive(bool active, bool lockButtons, bool visible) {
            SetCollectiblesActive(active, lockButtons, visible);
        }

        #endregion
    }
}
