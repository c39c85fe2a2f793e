using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// The companion's layout in the round's HUD: the character, the button that activates it,
    /// its charge bar and the bubble that tells what it does once activated.
    /// </summary>
    public class CompanionView : WireableView, ICompanionView
    {
        private const string IDLE_ANIMATION = "default_1";

        public CompanionButtonView buttonView;

        public CompanionProgressView progressView;

        public CharacterComponent characterComponent;

        public BubbleView bubbleView;

        public TextMeshProUGUI bubbleLabel;

        public GameObject cancelButton;

        public GameObject finger;

        public TextMeshProUGUI scoreEffectLabel;

        public string[] celebrationAnimations;

        public event Action activateCompanion = () => {};

        public event Action cancelCompanion = () => {};

        public int celebrationAnimationsCount
        {
            get { return celebrationAnimations.Length; }
        }

        /// <summary>
        /// The companion button's press.
        /// </summary>
        public void ActivateCompanion()
        {
            activateCompanion();
        }

        /// <summary>
        /// The bubble's cancel button.
        /// </summary>
        public void CancelCompanion()
        {
            cancelCompanion();
        }

        /// <summary>
        /// Boss levels show no companion: the button, its charge bar and the character stay
        /// hidden. The view itself shows when the round starts.
        /// </summary>
        public void Init(bool isBossBattle)
        {
            buttonView.gameObject.SetActive(!isBossBattle);
            progressView.gameObject.SetActive(!isBossBattle);
            characterComponent.gameObject.SetActive(!isBossBattle);
            Hide();
        }

        public void InstatiateCharacter(CharacterId characterId, string characterSkin)
        {
            characterComponent.SetCharacter(characterId.ToString().ToLower(), string.Empty, string.Empty, string.Empty, characterSkin);
        }

        public void ShowProgress(float progress)
        {
            progressView.SetProgress(progress);
        }

        public void HideButton()
        {
            buttonView.Hide();
        }

        /// <summary>
        /// The cancel button sits in the bubble, so it goes with it.
        /// </summary>
        public void ShowBubble(bool vis, string text, bool isCloseVisible)
        {
            bubbleView.SetVisibility(vis);
            bubbleLabel.text = text;
            cancelButton.SetActive(vis && isCloseVisible);
        }

        /// <summary>
        /// The button takes presses only while the companion is ready.
        /// </summary>
        public void UpdateState(CompanionState state, bool showFinger)
        {
            buttonView.ActivateButton(state == CompanionState.Ready);
            finger.SetActive(showFinger);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ShowCompanionScoreEffect(int score)
        {
            scoreEffectLabel.text = score.ToString();
        }

        public void PlayCelebrationAnimation(int index)
        {
            characterComponent.PlayAnimationAndReturnToIdeLoop(0f, celebrationAnimations[index], IDLE_ANIMATION);
        }

        public void SetEventActive(bool active)
        {
            buttonView.SetEventActive(active);
        }

        public void DisableCompanionButton()
        {
            buttonView.ActivateButton(false);
            buttonView.ToggleEnabledState(false);
        }
    }
}
