/*
 * Drives a level start screen: it fills the title, button, objectives, stars, target, character,
 * world and event-sticker widgets from setter calls, and raises onStart or onCancel when its own
 * OnStart and OnCancel are called. Objectives and boss setup share two panels, so whichever of
 * SetObjectives or SetBossCharacter runs last decides which panel shows. A daily collectibles bar
 * is built once by InitCollectibles. ShowCollectibles then slides the center container left, and a
 * timed HideCollectibles slides it back; the two share one DOTween sequence and a busy flag.
 * InitCollectibles has to run before ShowCollectibles, which uses the progress view it creates.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class StartView : WireableView, IStartView
    {
        /// <summary>
        /// Anchored x positions of the center container. The in position slides it 1000 units left
        /// to reveal the collectibles bar, and the out position returns it to its resting x; each
        /// slide lasts COLLECTIONS_ANIMATION_DURATION seconds.
        /// </summary>
        private const float COLLECTIONS_IN_X = -1000f;
        private const float COLLECTIONS_OUT_X = -0f;
        private const float COLLECTIONS_ANIMATION_DURATION = 0.5f;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI objectivesDescription;
        public TextMeshProUGUI buttonLabel;
        public TextMeshProUGUI facebookDescriptionLabel;
        public GameObject facebookButton;

        public ObjectiveCollectionView objectiveIconsRoot;

        /// <summary>
        /// Needs at least three entries, since SetStars indexes 0 to 2.
        /// </summary>
        public GameObject[] reachedStars;
        public float reachedStarsUpperPos;
        public float reachedStarsLowerPos;
        public GameObject[] targetStars;
        public TextMeshProUGUI targetText;

        public CharacterComponent characterComponent;
        public WorldBackgroundComponent worldThumb;

        public CharacterComponent bossCharacterComponent;
        public GameObject standardObjectivePanel;
        public GameObject bossObjectivePanel;
        public WorldBackgroundComponent bossWorldThumb;

        //Event Stickers
        public GameObject companionDoubleChargeEventSticker;
        public GameObject extraMoveEventStricker;
        public GameObject boomBoomBombsEventSticker;
        public GameObject uberDoomliveryEventSticker;
        public GameObject rainbowDaysEventSticker;
        public GameObject hurrahMoreScoreEventStricker;

        public GameObject collectiblesContainer;
        public GameObject collectiblesProgressPrefab;
        public GameObject collectiblesProgressContainer;
        public GameObject centerContainer;
        public RectMask2D rectMask;

        /// <summary>
        /// Created on the first InitCollectibles call and reused after that.
        /// </summary>
        private CollectiblesProgressView _collectiblesProgressView;
        /// <summary>
        /// Holds only the latest slide sequence; AnimateCollectibles kills it before starting
        /// another.
        /// </summary>
        private Sequence _collectibleTween;
        private IAudioService _audioService;
        /// <summary>
        /// Set while the bar is shown or waiting to hide, so repeated ShowCollectibles calls do not
        /// stack animations or hide timers.
        /// </summary>
        private bool _isAnimatingCollectibles;

        /// <summary>
        /// Empty default delegates let Invoke run with no subscribers.
        /// </summary>
        public event Action onStart = delegate { };
        public event Action onCancel = delegate { };

        /// <summary>
        /// Seconds the bar stays fully shown after its slide-in; only ShowCollectibles reads it.
        /// </summary>
        public float collectionShowDuration { private get; set; }
        public string titleText { set { titleLabel.text = value; } }
        public string buttonText { set { buttonLabel.text = value; } }
        public string faceBookDescriptionText { set { facebookDescriptionLabel.text = value; } }

        private void Awake()
        {
            // Objective icons on this screen show without their amount labels.
            objectiveIconsRoot.hideAmountLabel = true;
        }

        public void OnStart()
        {
            onStart.Invoke();
            // Leaving the screen either way also hides the collectibles container.
            SetCollectiblesState(false, DateTime.MinValue);
        }

        public void OnCancel()
        {
            onCancel.Invoke();
            SetCollectiblesState(false, DateTime.MinValue);
        }

        public void SetCharacter(string name, string nameTranslation, string skin)
        {
            if (characterComponent != null)
            {
                const string animation = "CompanionStartScreen_1";
                characterComponent.SetCharacter(name, nameTranslation, animation, string.Empty, skin);
            }
            else
            {
                // Without a character component the call only logs a warning.
                Log.Warning("Missing Character Component !");
            }
        }

        public void SetWorld(string world)
        {
            // Both thumbnails get the same world, so the standard and boss panels match whichever
            // one is shown.
            worldThumb.SetWorld(world);
            bossWorldThumb.SetWorld(world);
        }

        public void SetStars(int stars)
        {
            for (var i = 0; i < 3; i++)
            {
                // Star i lights when at least i+1 stars were reached: with 2 stars, the first two
                // show and the third hides.
                reachedStars[i].SetActive(stars >= i + 1);
            }
        }

        public void SetFriendTargetScore(Sprite sprite, string text)
        {
            SetTargetText(text);
        }

        public void SetStarTarget(int currentStars, string text)
        {
            SetTargetText(text);

            for (var i = 0; i < targetStars.Length - 1; i++)
            {
                targetStars[i].SetActive(currentStars == i);
            }
        }

        public void SetNoTarget()
        {
            SetTargetText(string.Empty);
        }

        public void SetObjectives(List<ObjectiveProgress> objectives, string description)
        {
            objectivesDescription.text = description;

            objectiveIconsRoot.UpdateProgressViews(objectives, false);
            // Shows the standard panel and hides the boss panel; SetBossCharacter does the
            // reverse.
            standardObjectivePanel.SetActive(true);
            bossObjectivePanel.SetActive(false);
        }

        private void SetTargetText(string text)
        {
            targetText.text = text;
        }

        public void SetBossCharacter(string bossCharacter, string nameTranslation)
        {
            bossCharacterComponent.SetCharacter(bossCharacter, nameTranslation, "CompanionStartScreen_1", string.Empty, string.Empty);
            standardObjectivePanel.SetActive(false);
            bossObjectivePanel.SetActive(true);
            bossCharacterComponent.CenterSpriteVersionIfNoSpineCharacter();
            bossCharacterComponent.FixNeutralBoss();
        }

        public void SetFacebookButtonActive(bool active)
        {
            facebookButton.SetActive(active);
        }

        public void SetEventSticker(EventTypeId eventId)
        {
            // Each sticker shows only for its own event id, so at most one is active, and any
            // other id hides all six.
            companionDoubleChargeEventSticker.SetActive(eventId == EventTypeId.DoubleCompanionCharge);
            extraMoveEventStricker.SetActive(eventId == EventTypeId.ExtraMoves);
            boomBoomBombsEventSticker.SetActive(eventId == EventTypeId.BoomBoomBombs);
            uberDoomliveryEventSticker.SetActive(eventId == EventTypeId.UeberDoomlivery);
            rainbowDaysEventSticker.SetActive(eventId == EventTypeId.RainbowDays);
            hurrahMoreScoreEventStricker.SetActive(eventId == EventTypeId.HurrahMoreScore);
        }

        public void SetCollectiblesState(bool active, DateTime endTime)
        {
            collectiblesContainer.SetActive(active);
        }

        public void InitCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService)
        {
            _audioService = audioService;

            // The progress prefab is instantiated only once; later calls just rerun Setup on the
            // same view.
            if (_collectiblesProgressView == null)
            {
                var progressPrefab = Instantiate(collectiblesProgressPrefab);
                // Parented under the progress container and placed at its local origin.
                progressPrefab.transform.SetParent(collectiblesProgressContainer.transform);
                progressPrefab.transform.localPosition = Vector3.zero;
                _collectiblesProgressView = progressPrefab.GetComponent<CollectiblesProgressView>();
            }

            _collectiblesProgressView.Setup(data, audioService);
            // The container stays hidden until ShowCollectibles turns it on.
            collectiblesProgressContainer.SetActive(false);
        }

        public void ShowCollectibles()
        {
            // Ignored while a show is in progress; the flag clears when HideCollectibles starts.
            if (_isAnimatingCollectibles) return;

            PlaySoundIfPossible(AudioId.CollectionsShowDailyCollectibleBar);

            collectiblesProgressContainer.SetActive(true);
            _collectiblesProgressView.SetShouldUpdateText(true);
            rectMask.enabled = true;

            var currentPosition = centerContainer.GetComponent<RectTransform>().anchoredPosition;
            // Only x changes; y is kept from the current anchored position.
            var inPosition = new Vector2(COLLECTIONS_IN_X, currentPosition.y);
            AnimateCollectibles(inPosition);

            // Invoke finds HideCollectibles by its name string, so renaming that method stops the
            // hide. The delay covers the slide-in plus the show time: with collectionShowDuration
            // 3, the hide starts 3.5 s later.
            Invoke("HideCollectibles", collectionShowDuration + COLLECTIONS_ANIMATION_DURATION);
            _isAnimatingCollectibles = true;
        }

        private void HideCollectibles()
        {
            PlaySoundIfPossible(AudioId.CollectionsHideDailyCollectibleBar);

            var currentPosition = centerContainer.GetComponent<RectTransform>().anchoredPosition;
            var outPosition = new Vector2(COLLECTIONS_OUT_X, currentPosition.y);
            AnimateCollectibles(outPosition);

            // The flag clears as the slide-out begins, so a ShowCollectibles call during it kills
            // that tween and slides back in.
            _isAnimatingCollectibles = false;
        }

        private void AnimateCollectibles(Vector2 targetPosition)
        {
            // Killing a live sequence keeps two tweens from fighting over the same anchored
            // position.
            if (_collectibleTween != null && _collectibleTween.IsActive())
            {
                _collectibleTween.Kill();
            }

            var container = centerContainer.GetComponent<RectTransform>();

            _collectibleTween = DOTween.Sequence();
            // One OutSine move of 0.5 s to the target; the sequence holds just this step.
            _collectibleTween
                .Append(container.DOAnchorPos(targetPosition, COLLECTIONS_ANIMATION_DURATION).SetEase(Ease.OutSine));

            _collectibleTween.Play();
        }

        private void PlaySoundIfPossible(AudioId audioId)
        {
            // Sound is skipped until InitCollectibles has supplied an audio service.
            if (_audioService != null)
            {
                _audioService.Play(audioId);
            }
        }
    }
}
