/*
 * Shows one side of the boss battle: an animated character, a health bar with a trailing
 * background bar, a name plate, and combo color slots with checkmarks. On its first call, Refresh
 * sets up the character, the name text and the world background. On every call it updates health
 * and combo slots from the player data. SetActive toggles the inactive overlay and plays the name
 * plate's in or out animation only when the state actually changes. The attack, hit, win and lose
 * methods each play a one-shot character animation after a delay and then return to the idle loop.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class BossBattleProgressView : MonoBehaviour
    {
        public Image healthBar;
        public Image healthBarBackground;
        public Image[] comboColors;

        public GameObject[] checkmarks;

        public Image inactiveOverlay;

        public CharacterComponent characterComponent;

        public GameObject namePlate;
        public TextMeshProUGUI namePlateLabel;
        public Animation namePlateAnimation;
        public string namePlateInAnimation;
        public string namePlateOutAnimation;

        public GameObject colorContainer;
        public Sprite[] colorSprites;

        /// <summary>
        /// Both flags are reset in Awake. _initialized makes the one-time setup run once; _isActive
        /// lets SetActive detect real changes.
        /// </summary>
        private bool _initialized;
        private bool _isActive;

        private const float BACKGROUND_FILL_DURATION = 0.5f;

        private Tweener _healthBarBackgroundTween;

        /// <summary>
        /// Health changes smaller than 1% of a full bar are ignored.
        /// </summary>
        private const float HEALTHBAR_UPDATE_THRESHOLD = 0.01f;

        public Transform characterFlyTarget;

        public Image worldBackground;

        #region CharacterAnimationIds

        const string IDLE_ANIMATION = "BossIdle_1";
        const string HIT_ANIMATION = "BossGotHit_1";
        const string WIN_ANIMATION = "BossWin_1";
        const string LOSE_ANIMATION = "BossLose_1";
        const string ATTACK_ANIMATION = "BossAttack_1";

        #endregion

        public void Awake()
        {
            _initialized = false;
            _isActive = false;
        }

        public void SetActive(bool isActive)
        {
            // Because _isActive starts false, a first call with false does nothing and no out
            // animation plays.
            if (isActive != _isActive)
            {
                _isActive = isActive;
                inactiveOverlay.enabled = !isActive;
                namePlateAnimation.Play(isActive ? namePlateInAnimation : namePlateOutAnimation);
            }
        }

        public void Refresh(BossBattleProgress.PlayerData playerProgress)
        {
            InitializeIfRequired(playerProgress.characterId, playerProgress.namePlateText, playerProgress.worldId);
            
            UpdateHealthBar(playerProgress.relativeHealthAmount);

            UpdatedColorCombos(playerProgress.comboColorIds, playerProgress.comboColorIdsLeft);
        }

        void InitializeIfRequired(CharacterId characterId, string namePlateText, string worldId)
        {
            if (!_initialized)
            {
                _initialized = true;
                // The character is set once; character ids in later refreshes are ignored because
                // _initialized stays true.
                characterComponent.SetCharacter(characterId.ToString(), characterId.ToString(), string.Empty, "HUD", string.Empty);
                characterComponent.SetSkeletonAnimation(IDLE_ANIMATION, true);
                if(namePlateText != null)
                {
                    namePlateLabel.text = namePlateText;
                }

                if(worldBackground != null)
                {
                    // The background sprite is loaded from Resources by world id. If none is
                    // found, the current sprite stays and a warning is logged.
                    Sprite sprite = Resources.Load<Sprite>(string.Format("Graphics/WorldThumbnails/{0}", worldId));
                    if (sprite != null)
                    {
                        worldBackground.sprite = sprite;
                    }
                    else
                    {
                        Log.Warning("BOSS BATTLE HUD : DID NOT FIND BACKGROUND FOR WORLD "+worldId, string.Empty);
                    }                    
                }
            }
        }

        public void PlayAttackAnimation(float delay)
        {
            characterComponent.PlayAnimationAndReturnToIdeLoop(delay, ATTACK_ANIMATION, IDLE_ANIMATION);
        }

        public void PlayHitAnimation(float delay)
        {
            characterComponent.PlayAnimationAndReturnToIdeLoop(delay, HIT_ANIMATION, IDLE_ANIMATION);
        }
        
        public void ShowWinCelebration(float delay = 0.0f)
        {
            characterComponent.PlayAnimationAndReturnToIdeLoop(delay, WIN_ANIMATION, IDLE_ANIMATION);
        }

        public void ShowLoseAnimation(float delay = 0.0f)
        {
            characterComponent.PlayAnimationAndReturnToIdeLoop(delay, LOSE_ANIMATION, IDLE_ANIMATION);
        }

        public void AnimateHealthFillup()
        {
            // The bar is filled from 0 to 1 over 1 second, while the background is set to full
            // immediately with a zero duration.
            healthBar.fillAmount = 0;
            healthBar.DOFillAmount(1,1).Play();

            if (healthBarBackground != null)
            {
                healthBarBackground.DOFillAmount(1, 0).Play();
            }
        }

        void UpdateHealthBar(float relativeHealthAmount)
        {
            // ignore on small amounts of health changes. it makes the animation smoother and avoids errors from low float/double precision
            if (Mathf.Abs(relativeHealthAmount - healthBar.fillAmount) < HEALTHBAR_UPDATE_THRESHOLD)
            {
                return;
            }

            // Example: a drop from 0.8 to 0.5 sets the main bar to 0.5 at once, and the background
            // eases from 0.8 to 0.5 over 0.5 s to show the lost chunk. A gain from 0.5 to 0.7 sets
            // both bars instantly.
            bool isLoosingHelath = relativeHealthAmount <= healthBar.fillAmount;

            healthBar.fillAmount = relativeHealthAmount;
            
            if(healthBarBackground != null)
            {                
                if(isLoosingHelath)
                {                    
                    if (_healthBarBackgroundTween != null)
                    {
                        // The previous tween is killed so two tweens do not fight over the
                        // background fill.
                        _healthBarBackgroundTween.Kill();
                    }
                    _healthBarBackgroundTween = healthBarBackground.DOFillAmount(relativeHealthAmount, BACKGROUND_FILL_DURATION);
                    _healthBarBackgroundTween.Play();                      
                }
                else
                {
                    healthBarBackground.fillAmount = relativeHealthAmount;
                }
           }
        }

        void UpdatedColorCombos(List<ColorId> comboColorIds, List<ColorId> comboColorIdsLeft)
        {
            // The whole combo row is hidden when there are no combo colors.
            colorContainer.SetActive(comboColorIds.Count != 0);

            for (int i = 0; i < comboColors.Length; i++)
            {
                if (i < comboColorIds.Count)
                {
                    comboColors[i].gameObject.SetActive(true);
                    // The ColorId value indexes colorSprites. A checkmark shows once its color is
                    // no longer in comboColorIdsLeft; for example, with combo [A, B] and left [B],
                    // A is checked and B is not. checkmarks must have an entry for every filled
                    // slot.
                    comboColors[i].sprite = colorSprites[(int)comboColorIds[i]];
                    checkmarks[i].SetActive(!comboColorIdsLeft.Contains(comboColorIds[i]));
                }
                else
                { 
                    comboColors[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
