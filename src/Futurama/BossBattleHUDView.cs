/*
 * Draws the boss battle HUD from two BossBattleProgressView panels, one for the user and one for
 * the boss, plus fly-up items, bump tweens and a combo attack effect. Refresh uses
 * progress.currentPlayerId to pick the acting panel and can start a fly-up toward an on-screen
 * target. It then applies the new progress at once or through a coroutine after the animation
 * delay. LateUpdate counts _currentAnimationDelay down each frame, so a refresh that arrives while
 * an earlier animation is still running is deferred by the remaining time. Deferred updates carry
 * the time they were requested, and UpdateProgress drops any update older than the last one
 * applied.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Durations and delays, in seconds, for the HUD animations.
    /// </summary>
    public class BossBattleHUDTiming
    {
        public const float HEALTH_FILL_UP_TIME = 1f;
        public const float COMBO_EFFECT_DURATION = 0.5f;
        public const float ITEM_FLY_UP_BASE = 1f;
        public const float ITEM_FLY_UP_DELAY = 0.02f;
        public const float WIN_ANIMATION_DELAY = 2f;
    }

    public class BossBattleHUDView : MediatableView, IBossBattleHUDView
    {
		public BossBattleProgressView playerProgressView;
        public BossBattleProgressView bossProgressView;        
        public ObjectiveFlyUpPoolView objectiveFlyUpPool;
        public GameObject comboEffectPrefab;

        public Colors colors = new Colors();
        public UnityEngine.UI.Button pauseButton;

        public Material deactivatedMaterial;

        private Camera _uiCamera;
        private Sequence _objectiveBumpTweeningSequence;
        private CameraShake _cameraShake;

        /// <summary>
        /// Set for the whole run of RunComboEffect so that a second combo effect started meanwhile
        /// exits at once; exposed read-only.
        /// </summary>
        private bool _comboAnimationActive = false;
        public bool comboAnimationActive
        {
            get
            {
                return _comboAnimationActive;
            }
        }

        /// <summary>
        /// Seconds left until the current fly-up finishes. Refresh defers progress updates while
        /// this is above zero.
        /// </summary>
        float _currentAnimationDelay = 0;
        /// <summary>
        /// Time.time of the most recently applied progress, used to reject stale deferred updates.
        /// </summary>
        float _lastProgressUpdate = 0;

        protected override void Start()
        {
            base.Start();
            _lastProgressUpdate = 0;
        }

        void LateUpdate()
        {
            if (_currentAnimationDelay > 0)
            {
                // This can step slightly below zero; only a value above zero counts as still
                // animating.
                _currentAnimationDelay -= Time.deltaTime;
            }
        }

        public void SetPauseButtonActive(bool active)
        {
            pauseButton.interactable = active;
            // A disabled button gets the grey material; null puts the Image's default material
            // back.
            pauseButton.GetComponent<UnityEngine.UI.Image>().material = active ? null : deactivatedMaterial;
        }

        /// <summary>
        /// Returns the delay before the progress is shown. When animated is true,
        /// progress.objectiveScored must be non-null, because it is read without a check. When
        /// animated is false, the remaining delay of an earlier animation is returned, which may be
        /// zero or negative.
        /// </summary>
        public float Refresh(BossBattleProgress progress, bool animated)
        {
            BossBattleProgressView characterView = progress.currentPlayerId == PlayerTypeId.User ? playerProgressView : bossProgressView;
            BossBattleProgressView opponentView = progress.currentPlayerId == PlayerTypeId.User ? bossProgressView : playerProgressView;

            // Play animations 
            if (animated)
            {
                // Drones target the opponent's fly target; other items target the combo slot in
                // the acting panel whose sprite matches the scored color.
                Transform targetTransform = GetTargetTransform(progress.objectiveScored, characterView, opponentView);
                Vector2 targetPosition = GetTargetPosition(targetTransform);

                // The duration grows with the number of running fly-ups, for example 3 active
                // gives 1 + 3 * 0.02 = 1.06 s.
                float flyUpDuration = BossBattleHUDTiming.ITEM_FLY_UP_BASE + 
                    objectiveFlyUpPool.amountActiveAnimations * BossBattleHUDTiming.ITEM_FLY_UP_DELAY;

                if (progress.objectiveScored.flyUp)
                {
                    objectiveFlyUpPool.CreateItemFlyUpEffect(progress.objectiveScored, targetPosition, flyUpDuration);                                      

                    // The objective's own delay is added after the effect is created. The fly-up
                    // keeps the base duration, while the bump, the hit and the progress update
                    // wait for the sum.
                    flyUpDuration += progress.objectiveScored.delay;
                    // Drones bump nothing; they drive the attack and hit animations below instead.
                    if (progress.objectiveScored.itemType != ItemTypeId.AttackDrone)
                    {
                        RunBumpSequence(targetTransform, flyUpDuration);
                    }
                }

                // The attacker waits the fixed combo duration, and the opponent's hit is delayed
                // to the fly-up's total duration.
                if (progress.objectiveScored.flyUp && progress.objectiveScored.itemType == ItemTypeId.AttackDrone)
                {
                    characterView.PlayAttackAnimation(BossBattleHUDTiming.COMBO_EFFECT_DURATION);
                    opponentView.PlayHitAnimation(flyUpDuration);
                }
                // This replaces any remaining delay rather than adding to it.
                _currentAnimationDelay = flyUpDuration;
            }

            // refresh whole progress on update
            if(_currentAnimationDelay > 0)
            {
                // Each deferred update runs in its own coroutine; the timestamp captured inside
                // decides which update wins if they finish out of order.
                StartCoroutine(UpdateProgressDelayed(_currentAnimationDelay, progress));
            }
            else
            {
                UpdateProgress(progress, Time.time);
            }

            return _currentAnimationDelay;
        }

        public void TriggerComboEffect(PlayerTypeId currentPlayerId)
        {
            BossBattleProgressView characterView = currentPlayerId == PlayerTypeId.User ? playerProgressView : bossProgressView;
            BossBattleProgressView opponentView = currentPlayerId == PlayerTypeId.User ? bossProgressView : playerProgressView;

            // With delay 0 the copies fly for 0.5 s. The attacker animates immediately and the
            // opponent's hit is delayed by the same 0.5 s.
            StartCoroutine(RunComboEffect(characterView, opponentView, 0, BossBattleHUDTiming.COMBO_EFFECT_DURATION));
            characterView.PlayAttackAnimation(0);
            opponentView.PlayHitAnimation(BossBattleHUDTiming.COMBO_EFFECT_DURATION);
        }

        IEnumerator UpdateProgressDelayed(float delay, BossBattleProgress progress)
        {
            // The time is captured before waiting, so updates are ordered by request time. For
            // example, if a request at t=10 waits 1.06 s and a request at t=10.5 waits the
            // remaining 0.56 s, both finish near 11.06; if the later one applies first, the t=10
            // one is dropped.
            float timeStamp = Time.time;
            yield return new WaitForSeconds(delay);
            UpdateProgress(progress, timeStamp);
        }

        public void OnGameWon()
        {
            // Both the win and lose animations are given a delay of WIN_ANIMATION_DELAY (2 s).
            playerProgressView.ShowWinCelebration(BossBattleHUDTiming.WIN_ANIMATION_DELAY);
            bossProgressView.ShowLoseAnimation(BossBattleHUDTiming.WIN_ANIMATION_DELAY);
        }

        public void AnimateHealthFillup()
        {
            playerProgressView.AnimateHealthFillup();
            bossProgressView.AnimateHealthFillup();
        }

        void UpdateProgress(BossBattleProgress progress, float timeStamp)
        {
            // ignore old requests in case the request were overriden due to weired message order. unlikely but happend in testing...
            if (timeStamp < _lastProgressUpdate)
            {
                return;
            }

            _lastProgressUpdate = timeStamp;

            // Only the acting player's panel is active; the panel itself reacts only when its
            // state changes.
            playerProgressView.SetActive(progress.currentPlayerId == PlayerTypeId.User);
            bossProgressView.SetActive(progress.currentPlayerId == PlayerTypeId.Boss);

            // Both panels refresh from their own data on every update, not just the acting one.
            playerProgressView.Refresh(progress.user);
            bossProgressView.Refresh(progress.boss);
        }


        Transform GetTargetTransform(ObjectiveScored objectiveScored, BossBattleProgressView targetView, BossBattleProgressView opponentView)
        {
            Transform targetTransform = null;
            if (objectiveScored.itemType == ItemTypeId.AttackDrone)
            {
                targetTransform = opponentView.characterFlyTarget;
            }
            else
            {
                // Finds the slot by comparing sprite names with the sprite id for the scored
                // color; the result stays null if no slot matches.
                foreach (UnityEngine.UI.Image itemImage in targetView.comboColors)
                {
                    if (itemImage.sprite.name == colors.GetSpriteId(objectiveScored.color))
                    {
                        targetTransform = itemImage.transform;
                        break;
                    }
                }
            }
            return targetTransform;
        }

        Vector2 GetTargetPosition(Transform targetTransform)
        {
            if (_uiCamera == null)
            {
                // Found once by tag and cached for later calls.
                _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            }

            // Converts the target's world origin to screen coordinates through the UI camera; the
            // fly-up pool receives positions in that space.
            Vector2 hudPos = RectTransformUtility.WorldToScreenPoint(_uiCamera, targetTransform.TransformPoint(Vector3.zero));

            return hudPos;
        }

        void RunBumpSequence(Transform target, float delay)
        {
            // The field keeps only the newest sequence.
            _objectiveBumpTweeningSequence = DOTween.Sequence();
            _objectiveBumpTweeningSequence.SetDelay(delay);

            // Scales up to 1.4 over 0.07 s, then back to 1 over 0.10 s. SetUpdate with true runs
            // both tweens on unscaled time, so they play even when Time.timeScale is 0.
            _objectiveBumpTweeningSequence.Append(target.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.07f).SetEase(Ease.InQuad).SetUpdate(UpdateType.Normal, true));
            _objectiveBumpTweeningSequence.Append(target.DOScale(new Vector3(1f, 1f, 1f), 0.10f).SetEase(Ease.OutQuad).SetUpdate(UpdateType.Normal, true));

            _objectiveBumpTweeningSequence.Play();
        }

        IEnumerator RunComboEffect(BossBattleProgressView originView, BossBattleProgressView targetView, float delay, float effectDuration)
        {
            if(_comboAnimationActive) // in case of random data, just ignore the attack...
            {
                yield break;
            }

            _comboAnimationActive = true;

            // wait for effect delay
            yield return new WaitForSeconds(delay);

            List<Sequence> tweens = new List<Sequence>();
            List<GameObject> gos = new List<GameObject>();

            // Creates one flying copy for each visible combo slot, using that slot's sprite at 0.6
            // scale.
            foreach (var colorImage in originView.comboColors)
            {
                // execute for image sets in the view
                if (colorImage.gameObject.activeSelf)
                {
                    Vector3 startPos = colorImage.transform.position;
                    Vector3 targetPos = targetView.characterFlyTarget.position;
                    GameObject go = Instantiate(comboEffectPrefab);
                    go.transform.position = startPos;
                    go.transform.localScale = Vector3.one * 0.6f;
                    go.GetComponent<SpriteRenderer>().sprite = colorImage.sprite;

                    gos.Add(go);
                    Sequence tween = DOTween.Sequence();
                    // The copy is instantiated without a parent, so its local position is its
                    // world position. X and Y are tweened in parallel with InQuad easing toward
                    // the opponent's fly target.
                    tween.Append(go.transform.DOLocalMoveY(targetPos.y, effectDuration).SetEase(Ease.InQuad));
                    tween.Insert(0, go.transform.DOLocalMoveX(targetPos.x, effectDuration).SetEase(Ease.InQuad));
                    tween.Play();

                    tweens.Add(tween);
                }
            }

            // wait for effect release
            yield return tweens[0].WaitForCompletion();

            // Found once and cached.
            if(_cameraShake == null)
            {
                _cameraShake = GameObject.FindObjectOfType<CameraShake>();              
            }
            // All tweens share one duration, so waiting on the first one covers all of them before
            // the 0.3 shake and the cleanup.
            _cameraShake.StartShake(0.3f);

            foreach (Sequence tween in tweens)
            {
                tween.Kill();
            }

            foreach (GameObject go in gos)
            {
                Destroy(go);
            }

            _comboAnimationActive = false;
        }

        protected override void OnDestroy()
        {
            comboEffectPrefab = null;
            base.OnDestroy();
        }
    }
}
