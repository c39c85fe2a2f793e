/*
 * Shows the rewards of a claimed collection. DisplayReward creates one CollectionRewardView per
 * reward under rewardContainer, arranges the views, and turns the double-rewards and extra-card
 * markers on or off. PlayRewardAnimation then plays the "ClaimReward" clip and calls back once the
 * clip's length has passed. The text and lock setters and the onClose and onTap events only
 * forward to their targets, so DisplayReward must run before LayoutRewardViews can be used on its
 * own.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class ClaimRewardsView : WireableView, IClaimRewardsView
    {
        const string CLAIM_REWARD_ANIMATION = "ClaimReward";
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI rewardTitleLabel;
        public TextMeshProUGUI descriptionLabel;

        public CollectionRewardView rewardPrefab;
        public GameObject rewardContainer;
        public GameObject lockIcon;

        public GameObject touchCollider;
        public GameObject doubleRewardsEventIcon;
        public GameObject extraCardContainer;
        /// <summary>
        /// Cached in Awake, so PlayAnimation needs an Animation component on this same object.
        /// </summary>
        Animation _animation;
        CollectionRewardView[] _rewardViews;

        public float rewardLayoutDeltaX = 35f;
        public float rewardLayoutDeltaY = 25f;
        public float rewardScaleDownFactor = 0.8f;

        /// <summary>
        /// Starting both delegates as empty lambdas lets OnClose and OnTap invoke them with no null
        /// check, even when nothing has subscribed.
        /// </summary>
        System.Action _onClose = () => { };
        System.Action _onTap = () => { };

        public event System.Action onClose
        {
            add { _onClose += value; }
            remove { _onClose -= value; }
        }

        public event System.Action onTap
        {
            add { _onTap += value; }
            remove { _onTap -= value; }
        }

        public string titleText { set { titleLabel.text = value; } }
        public string rewardTitleText { set { rewardTitleLabel.text = value; } }
        public string descriptionText { set { descriptionLabel.text = value; } }
        public bool locked { set { lockIcon.SetActive(value); } }

        void Awake()
        {
            _animation = GetComponent<Animation>();
        }

        /// <summary>
        /// Each call builds a new array and instantiates new children from the prefab rather than
        /// reusing views.
        /// </summary>
        public void DisplayReward(List<Collection.Reward> rewards, bool doubleRewardsEventActive, bool extraCard)
        {
            // Spawn reward views.
            _rewardViews = new CollectionRewardView[rewards.Count];

            for (int i = 0; i < rewards.Count; i++)
            {
                var reward = rewards[i];
                _rewardViews[i] = ViewUtilitites.CreateChildObjectFromPrefab(rewardPrefab.gameObject, rewardContainer).GetComponent<CollectionRewardView>();
                // The popup always shows rewards as active and with no amount text, unlike the
                // overview row, which passes its own flags.
                _rewardViews[i].Init(reward, true, string.Empty);
            }
            // Layout runs only after every view exists, because it indexes _rewardViews by
            // position.
            LayoutRewardViews(rewards);

            doubleRewardsEventIcon.SetActive(doubleRewardsEventActive);
            extraCardContainer.SetActive(extraCard);
        }

        public void OnClose()
        {
            _onClose();
        }

        public void OnTap()
        {
            _onTap();
        }

        public void PlayRewardAnimation(System.Action onAnimationFinished)
        {
            // The double-rewards marker is hidden before the claim animation starts.
            doubleRewardsEventIcon.SetActive(false);
            StartCoroutine(PlayAnimation(CLAIM_REWARD_ANIMATION, onAnimationFinished));
        }

        IEnumerator PlayAnimation(string animationId, System.Action onFinished)
        {
            _animation.clip = _animation.GetClip(animationId);
            _animation.Play();
            // Waits the clip's full length in scaled time, so onFinished fires once the clip has
            // played through, unless the object is disabled or destroyed first and the coroutine
            // stops.
            yield return new WaitForSeconds(_animation.clip.length);
            onFinished();
        }

        public void LayoutRewardViews(List<Collection.Reward> rewards)
        {
            int count = _rewardViews.Length;
            // Three rewards form a triangle. Two scaled-down views sit on top at x = -35 and +35
            // and y = 25 (with the defaults), and the third sits below at (0, -25).
            if (count == 3)
            {
                for (int i = 0; i < 2; i++)
                {
                    _rewardViews[i].transform.localPosition = new Vector3((-1 + i * 2) * rewardLayoutDeltaX, rewardLayoutDeltaY);
                    _rewardViews[i].transform.localScale = new Vector3(rewardScaleDownFactor, rewardScaleDownFactor);
                }
                _rewardViews[2].transform.localPosition = new Vector3(0, -rewardLayoutDeltaY);
                _rewardViews[2].transform.localScale = new Vector3(rewardScaleDownFactor, rewardScaleDownFactor);
            }
            else
            {
                for (int i = 0; i < _rewardViews.Length; i++)
                {
                    // Any other count lines up in one row centred on zero, spaced 2*deltaX apart.
                    // With two views, i=0 gives (-2+1+0)*35 = -35 and i=1 gives +35; a single view
                    // sits at x=0.
                    _rewardViews[i].transform.localPosition = new Vector3((-_rewardViews.Length + 1 + i * 2) * rewardLayoutDeltaX, 0);
                }
            }

            if (rewards.Count == 2)
            {
                int cardRewards = rewards.Sum(r => r.type == Collection.Reward.Type.Card ? 1 : 0);
                // Two card rewards are tilted +15 and -15 degrees so they fan out. Rotations are
                // not reset for any other case.
                if (cardRewards == 2)
                {
                    _rewardViews[0].transform.localEulerAngles = new Vector3(0, 0, 15);
                    _rewardViews[1].transform.localEulerAngles = new Vector3(0, 0, -15);
                }
            }
        }
    }

}
