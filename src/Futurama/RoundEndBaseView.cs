/*
 * Shared base for end-of-round screens that can reveal a collections progress panel.
 * InitCollectibles is run once by the subclass (WonView does it in Awake). It spawns the progress
 * view, hides the collections button and locks the round buttons. SetupCollectibles then passes
 * the view its data and a provisional badge count, and SetCollectiblesActive sizes the button row
 * and locks or unlocks the buttons. The panel is revealed either at once by ShowCollectibles or by
 * AnimateShowCollectibles, which keeps the buttons locked until the progress animation finishes.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class RoundEndBaseView : WireableView
    {

        protected const float SHOW_COLLECTIBLES_DELAY = 0.5f;
        protected const string SHOW_COLLECTIBLES_ANIM = "ShowCollectibles";
        /// <summary>
        /// Fixed wait in seconds after the show trigger fires, before the progress animation
        /// starts.
        /// </summary>
        protected const float SHOW_COLLECTIBLES_ANIM_DURATION = 2f;

        public GameObject collectiblesProgressPrefab;
        public GameObject collectiblesContainer;
        public GameObject[] containersToMoveOut;
        public GameObject collectionsButton;
        public RectTransform buttonGroup;
        public Image retryButton;
        public Image nextButton;
        public Image collectionsIcon;
        public GameObject collectionsNotificationContainer;
        public TextMeshProUGUI collectionsNotificationLabel;

        public Material lockedMaterial;
        public float buttonGroupWidth = 650;
        public float buttonGroupCollectionsWidth = 850;

        public CharacterComponent characterComponent;

        public Animator animator;

        protected CollectiblesProgressView _collectiblesProgressView;

        protected bool _collectionProgressActive;
        protected int _finalCardsToClaim;

        protected void InitCollectibles()
        {
            // The progress view is placed under collectiblesContainer at its origin. Every later
            // collections call goes through _collectiblesProgressView, so this must run before
            // SetupCollectibles or any show method.
            var collectiblesProgress = Instantiate(collectiblesProgressPrefab);
            collectiblesProgress.transform.SetParent(collectiblesContainer.transform);
            collectiblesProgress.transform.localPosition = Vector3.zero;
            _collectiblesProgressView = collectiblesProgress.GetComponent<CollectiblesProgressView>();
            SetCollectiblesActive(false, true);
        }

        public void SetupCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService)
        {
            data.collectionsTarget = collectionsButton.GetComponent<RectTransform>();
            _collectiblesProgressView.Setup(data, audioService);
            // Provisional badge count shown before the progress animation: the cards to claim
            // minus those this round is about to reveal. With 3 cards to claim and a card unlocked
            // this round, the badge shows 2, or 1 during a double-cards event. With a negative
            // cardUnlockedIndex it shows all 3. AnimateShowCollectibles later sets the full 3.
            var notification = data.cardUnlockedIndex < 0 ? data.numCardsToClaim : !data.doubleCardsEventActive ? data.numCardsToClaim - 1 : data.numCardsToClaim - 2;
            SetCollectionsNotification(notification);
            _finalCardsToClaim = data.numCardsToClaim;
        }

        public void SetCollectiblesActive(bool active, bool lockButtons, bool visible = false)
        {
            _collectionProgressActive = active;
            // With collections active the row takes the wider width (850 instead of 650 by
            // default) to fit the collections button; the height is kept.
            buttonGroup.sizeDelta = new Vector2(active ? buttonGroupCollectionsWidth : buttonGroupWidth, buttonGroup.sizeDelta.y);
            collectionsButton.gameObject.SetActive(active);

            SetButtonsActive(!lockButtons);
            if (visible)
            {
                ShowCollectibles();
            }
        }

        protected void SetButtonsActive(bool active)
        {
            // A null material lets each image fall back to its default material, while
            // lockedMaterial marks it unavailable. Each reference is checked, so screens lacking
            // some of these work too.
            var material = active ? null : lockedMaterial;
            if (collectionsIcon != null)
            {
                collectionsIcon.material = material;
            }

            if (retryButton != null)
            {
                retryButton.material = material;
                retryButton.GetComponent<Button>().interactable = active;
            }

            if (nextButton != null)
            {
                nextButton.material = material;
                nextButton.GetComponent<Button>().interactable = active;
            }

            if (collectionsButton != null)
            {
                collectionsButton.GetComponent<Image>().material = material;
                collectionsButton.GetComponent<Button>().interactable = active;
            }

            if (collectionsNotificationContainer != null)
            {
                collectionsNotificationContainer.GetComponent<Image>().material = material;
            }
        }

        protected void SetCollectionsNotification(int count)
        {
            // Zero or negative counts hide the badge, but the label text is still updated.
            collectionsNotificationContainer.SetActive(count > 0);
            collectionsNotificationLabel.text = count.ToString();
        }

        protected IEnumerator AnimateShowCollectibles(float delay)
        {
            _collectiblesProgressView.SetShouldUpdateText(true);
            yield return new WaitForSeconds(delay);
            animator.SetTrigger(SHOW_COLLECTIBLES_ANIM);
            yield return new WaitForSeconds(SHOW_COLLECTIBLES_ANIM_DURATION);
            // The progress view's own animation is awaited before the final count is restored and
            // the buttons unlock, so no button responds mid-animation.
            yield return StartCoroutine(_collectiblesProgressView.DoAnimateProgress());
            SetCollectionsNotification(_finalCardsToClaim);
            SetButtonsActive(true);
        }

        protected void ShowCollectibles()
        {
            // Jumps straight to the end layout of the reveal. The panel goes to (0, 30), and each
            // container in containersToMoveOut is pushed to x = -2000, keeping its y.
            animator.Stop();
            collectiblesContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 30);
            foreach (var go in containersToMoveOut)
            {
                var pos = go.GetComponent<RectTransform>().anchoredPosition;
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2000, pos.y);
            }
            _collectiblesProgressView.SetShouldUpdateText(true);
        }

        public void SetCharacter(string name, string nameTranslation, string skin, string expression)
        {
            if (characterComponent != null)
            {
                characterComponent.SetCharacter(name, nameTranslation, expression, string.Empty, skin);
            }
            else
            {
                Log.Warning("Missing Character Component !");
            }
        }
    }
}
