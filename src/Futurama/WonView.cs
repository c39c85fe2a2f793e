/*
 * The won screen view. It raises button events for the mediator, shows the score, title, bubble
 * and character, and animates the stars. Awake takes the AudioService from the object tagged
 * Services and spawns the collections panel through the base class. On the animated path,
 * DoAnimateStars flies each earned star in turn. If collections were activated, it then continues
 * into the collections reveal, which keeps the round buttons locked until it ends. InitProgress
 * only stores its list, and two interface members are empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class WonView : RoundEndBaseView, IRoundEndBaseView, IWonView
    {
        /// <summary>
        /// Empty default handlers let the button methods raise these events with nothing
        /// subscribed.
        /// </summary>
        public event Action onNext = () => { };
        public event Action onRetry = () => { };
        public event Action onQuit = () => { };
        public event Action onCollections = () => { };

        /// <summary>
        /// With 3 stars the sequence takes 1.5 + 3 × (0.35 + 0.5) = 4.05 seconds before any
        /// collections reveal starts.
        /// </summary>
        private const float timeBeforeStart = 1.5f;
        private const float timeBeforeShake = 0.35f;
        private const float timeBeforeNextStar = 0.5f;
        private const string starFlightAnimation = "New";
        private const string starOnAnimation = "On";

        /// <summary>
        /// Hashed once so each star's shake trigger is set by id rather than by name.
        /// </summary>
        private readonly int shakeAnimationId = Animator.StringToHash("Shake");

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI nextButtonLabel;
        public TextMeshProUGUI bubbleLabel;
        public TextMeshProUGUI facebookDescriptionLabel;
        public GameObject facebookButton;

        public Animator[] starAnimations;
        public TextMeshProUGUI scoreLabel;

        public WorldBackgroundComponent worldBackgroundComponent;

        public string objectivesDescriptionText { private get; set; }
        public IList<ObjectiveProgress> progress { private get; set; }

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public string bubbleText
        {
            set { bubbleLabel.text = value; }
        }

        public string nextButtonText
        {
            set { nextButtonLabel.text = value; }
        }

        public string faceBookDescriptionText
        {
            set { facebookDescriptionLabel.text = value; }
        }

        private AudioService _audioService;

        void Awake()
        {
            // Only the Services-tagged object is searched; if none exists, _audioService stays
            // null.
            var servicesGO = GameObject.FindGameObjectWithTag("Services");
            if (servicesGO != null)
            {
                _audioService = servicesGO.GetComponent<AudioService>();
            }

            InitCollectibles();
        }

        public void OnNext()
        {
            onNext();
        }

        public void OnRetry()
        {
            onRetry();
        }

        public void OnClose()
        {
            onQuit();
        }

        public void OnCollections()
        {
            onCollections();
        }

        public void SetWorld(string worldId)
        {
            worldBackgroundComponent.SetWorld(worldId);
        }

        public void SetStars(int value, bool animate)
        {
            // The win sound plays on both paths, before any star appears.
            _audioService.Play(AudioId.LevelWon);
            
            if (animate)
            {
                StartCoroutine(DoAnimateStars(value));
            } else
            {
                // Without animation, the first value stars are shown and set straight to their on
                // state; the rest are hidden.
                for (int i = 0; i < starAnimations.Length; i++)
                {
                    if (i < value)
                    {
                        starAnimations[i].gameObject.SetActive(true);
                        starAnimations[i].SetTrigger(starOnAnimation);
                    }
                    else
                    {
                        starAnimations[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        public void SetFacebookButtonActive(bool active)
        {
            facebookButton.SetActive(active);
        }

        IEnumerator DoAnimateStars(int value)
        {
            yield return new WaitForSeconds(timeBeforeStart);

            // value must not exceed starAnimations.Length, since each earned star is indexed
            // directly; stars past value are left untouched.
            for (var i = 0; i < value; i++)
            {
                var animator = starAnimations[i].GetComponent<Animator>();
                animator.SetTrigger(starFlightAnimation);
                yield return new WaitForSeconds(timeBeforeShake);
                animator.SetTrigger(shakeAnimationId);
                // The star's index goes to the audio call with each shake.
                _audioService.Play(AudioId.VictoryStar, CharacterId.Default, i);
                yield return new WaitForSeconds(timeBeforeNextStar);
            }
            if (_collectionProgressActive)
            {
                // Yielding the base coroutine runs it inside this one, so the reveal starts only
                // after the last star.
                yield return AnimateShowCollectibles(SHOW_COLLECTIBLES_DELAY);
            }
        }

        public void SetCharacter(string name, string nameTranslation, string skin, CharacterExpression expression)
        {
            if (characterComponent != null)
            {
                // The expression argument is not passed on; the fixed win-screen expression is
                // used.
                characterComponent.SetCharacter(name, nameTranslation, "CompanionWinScreen_1", string.Empty, skin);
            }
            else
            {
                Log.Warning("Missing Character Component !");
            }
        }

        public void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars)
        {
            // The animate and stars arguments are accepted for the interface; the text is set at
            // once.
            SetScore(value, prefixText, thousandsSeparator);
        }

        private void SetScore(int value, string prefixText, string thousandsSeparator)
        {
            // Prefix, a space, then the number formatted with the given thousands separator.
            scoreLabel.text = prefixText + " " + Utils.NumberHelpers.FormatWithThousandsSeparator(value, thousandsSeparator);
        }

        /// <summary>
        /// The won screen holds no progress bar and no particle emitter, so these two do nothing.
        /// </summary>
        public void AnimateProgressBarFillUp()
        {
        }

        public void SetParticleEmitter(bool active)
        {
        }

        public void SetAnimationBool(string property, bool value)
        {
            // Uses the shared animator from the base class, the same one that plays the
            // collections reveal.
            animator.SetBool(property, value);
        }

        public void InitProgress(IList<ObjectiveProgress> progress, bool animate, bool blackholeActive = false)
        {
            this.progress = progress;
        }

        /// <summary>
        /// As on the lost screen: nothing unless collection progress was activated; without
        /// animation the progress shows at once and the buttons are enabled.
        /// </summary>
        public void ShowCollectibles(bool animate, float delay)
        {
            if (_collectionProgressActive)
            {
                if (animate)
                {
                    StartCoroutine(AnimateShowCollectibles(delay));
                }
                else
                {
                    ShowCollectibles();
                    SetButtonsActive(true);
                }
            }
        }

        /// <summary>
        /// These explicit interface members forward IRoundEndBaseView calls to the members of the
        /// same names.
        /// </summary>
        void IRoundEndBaseView.SetCharacter(string name, string nameTranslation, string skin, string expression)
        {
            SetCharacter(name, nameTranslation, skin, expression);
        }

        void IRoundEndBaseView.SetupCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService)
        {
            SetupCollectibles(data, audioService);
        }

        void IRoundEndBaseView.SetCollectiblesActive(bool active, bool lockButtons, bool visible)
        {
            SetCollectiblesActive(active, lockButtons, visible);
        }
    }
}
