/*
 * Draws one row of the collections table. Init takes a CollectionViewData and returns the previous
 * card and reward views to their pools. It then pulls new views and toggles buttons, backgrounds
 * and icons for the claimable, permanent, locked and event states. Card presses and the claim
 * button are raised again as onCardPressed and onCollectReward with the row's collection id, so a
 * table can subscribe once per cell even as the cell is reused for other collections.
 * ShowFinishEffect plays the row's Animation while briefly switching its reward views inactive and
 * back.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class CollectionOverview : Tacticsoft.TableViewCell
    {
        public CardSmallView cardPrefab;
        public GameObject cardContainer;
        public CollectionRewardView rewardPrefab;
        public GameObject rewardContainer;
        public TextMeshProUGUI headerLabel;
        public TextMeshProUGUI claimButtonLabel;
        public TextMeshProUGUI permanentButtonLabel;
        public GameObject claimButton;
        public GameObject permanentClaimButton;
        public GameObject background;
        public GameObject backgroundClaimRewards;
        public GameObject backgroundLocked;
        public GameObject infoIcon;
        public GameObject checkmarkIcon;
        public GameObject lockIcon;
        public GameObject doubleRewardsEventIcon;
        public GameObject doubleRewardsEventIconGrey;
        public GameObjectPool cardViewPool;
        public GameObjectPool rewardViewPool;
        public ParticleSystem finishCollectionParticles;

        public string id { get { return _id; } }
        /// <summary>
        /// Set by Init and sent with onCollectReward, so listeners know which collection the claim
        /// button belongs to.
        /// </summary>
        string _id;
        public float rewardLayoutDeltaX = 25f;
        public float rewardLayoutDeltaY = 15f;
        public float rewardScaleDownFactor = 0.8f;
        /// <summary>
        /// Seconds the reward views stay inactive during ShowFinishEffect before switching back to
        /// active.
        /// </summary>
        public float rewardMaterialSwapDelay = 0.2f;

        /// <summary>
        /// Holds the card views this row is subscribed to, so Flush and OnDestroy can remove the
        /// handler before views go back to the pool or the row dies.
        /// </summary>
        List<CardSmallView> _cards = new List<CardSmallView>();
        CollectionRewardView[] _rewardViews;

        System.Action<string> _onCollectReward = (string id) => { };
        System.Action<string> _onCardPressed = (string id) => { };

        public event System.Action<string> onCollectReward
        {
            add { _onCollectReward += value; }
            remove { _onCollectReward -= value; }
        }

        public event System.Action<string> onCardPressed
        {
            add { _onCardPressed += value; }
            remove { _onCardPressed -= value; }
        }

        public void Init(CollectionViewData viewData, bool animate = false)
        {
            _id = viewData.id;
            // Flush runs before any new card view is taken from the pool, so handlers and views
            // from the previous collection never mix with the new ones.
            Flush();

            if (finishCollectionParticles != null)
                finishCollectionParticles.gameObject.SetActive(false);

            for (int i = 0; i < viewData.cards.Count; i++)
            {
                var card = viewData.cards[i];
                CardSmallView cardView = cardViewPool.Get().GetComponent<CardSmallView>();
                ViewUtilitites.AttachGameObjectAsChild(cardView.gameObject, cardContainer);
                cardView.transform.localScale = Vector3.one;
                cardView.gameObject.SetActive(true);

                // cardStates is indexed in step with cards, so it needs at least as many entries
                // as there are cards.
                cardView.Setup(card, viewData.cardStates[i]);
                cardView.onPressed += OnCardPressed;
                _cards.Add(cardView);

                if (animate)
                    AnimateCardIn(cardView, i * 0.05f);
            }

            // Flush rewards views.
            for (int i = rewardContainer.transform.childCount - 1; i >= 0; --i)
            {
                // Counting down from the last child means each GetChild(i) still points at an
                // existing child, even when returning a view removes it from the container.
                rewardViewPool.Put(rewardContainer.transform.GetChild(i).gameObject);
            }

            // Locked collections get no reward views, so the reward container stays empty after
            // the flush above.
            if (!viewData.locked)
            {
                // Spawn reward views.
                _rewardViews = new CollectionRewardView[viewData.rewards.Count];

                for (int i = 0; i < viewData.rewards.Count; i++)
                {
                    var reward = viewData.rewards[i];
                    _rewardViews[i] = rewardViewPool.Get().GetComponent<CollectionRewardView>();
                    ViewUtilitites.AttachGameObjectAsChild(_rewardViews[i].gameObject, rewardContainer);
                    _rewardViews[i].gameObject.SetActive(true);
                    // Unlike the claim popup, the row passes the collection's own active flag and
                    // amount text to each reward view.
                    _rewardViews[i].Init(reward, viewData.rewardsActive, viewData.amountText);
                }

                LayoutRewardViews(viewData.rewards);
            }

            // These flags give exclusive states. When locked, only backgroundLocked and lockIcon
            // show. When claimable, isRewardPermanent picks claimButton or permanentClaimButton,
            // alongside the claim background. Otherwise the plain background shows.
            claimButton.SetActive(!viewData.isRewardPermanent && viewData.canClaim && !viewData.locked);
            permanentClaimButton.SetActive(viewData.isRewardPermanent && viewData.canClaim && !viewData.locked);
            background.SetActive(!viewData.canClaim && !viewData.locked);
            backgroundClaimRewards.SetActive(viewData.canClaim && !viewData.locked);
            backgroundLocked.SetActive(viewData.locked);
            headerLabel.text = viewData.titleText;
            claimButtonLabel.text = viewData.claimButtonText;
            permanentButtonLabel.text = viewData.claimButtonText;
            infoIcon.SetActive(viewData.showInfoIcon);
            checkmarkIcon.SetActive(viewData.showCompletedIcon);
            // The coloured event marker shows while claimable. The grey one shows while the event
            // runs, the reward is not permanent and it cannot be claimed yet.
            doubleRewardsEventIcon.SetActive(viewData.doubleRewardsEventActive && viewData.canClaim);
            doubleRewardsEventIconGrey.SetActive(viewData.doubleRewardsEventActive && !viewData.isRewardPermanent && !viewData.canClaim);
            lockIcon.SetActive(viewData.locked);
        }

        /// <summary>
        /// Returns the clip length in seconds so callers can wait for the effect, or 0 when the row
        /// has no Animation component.
        /// </summary>
        public float ShowFinishEffect()
        {
            float animationLength = 0f;

            Animation animation = GetComponent<Animation>();
            if (animation != null)
            {
                // Stopping every coroutine cancels a pending swap from an earlier call, so two
                // routines never toggle the same views.
                StopAllCoroutines();
                StartCoroutine(UnlockRewardStateRoutine());
                animation.Play();
                animationLength = animation.clip.length;
            }

            return animationLength;
        }

        /// <summary>
        /// Switches every reward view inactive, waits rewardMaterialSwapDelay seconds (0.2 by
        /// default), then switches them all active again.
        /// </summary>
        IEnumerator UnlockRewardStateRoutine()
        {
            for (int i = 0; i < _rewardViews.Length; i++)
            {
                _rewardViews[i].SetRewardActive(false);
            }

            yield return new WaitForSeconds(rewardMaterialSwapDelay);

            for (int i = 0; i < _rewardViews.Length; i++)
            {
                _rewardViews[i].SetRewardActive(true);
            }
        }

        void AnimateCardIn(CardSmallView cardView, float delay)
        {
            // The card starts at zero scale and DOScale grows it to full size over 0.1 s once the
            // delay has passed.
            cardView.transform.localScale = Vector3.zero;
            var tweener = cardView.transform.DOScale(Vector3.one, 0.1f);
            tweener.SetDelay(delay);
        }

        /// <summary>
        /// Only card views are flushed here; Init flushes reward views separately.
        /// </summary>
        void Flush()
        {
            foreach (CardSmallView cardView in _cards)
                cardView.onPressed -= OnCardPressed;
            _cards.Clear();

            for (int i = cardContainer.transform.childCount - 1; i >= 0; --i)
            {
                cardViewPool.Put(cardContainer.transform.GetChild(i).gameObject);
            }
        }

        void OnCardPressed(string id)
        {
            _onCardPressed(id);
        }

        public void OnCollectReward()
        {
            _onCollectReward(_id);
        }

        void OnDestroy()
        {
            cardPrefab = null;

            // The card views come from a pool, so the handler is removed here to keep them from
            // calling into a destroyed row.
            foreach (CardSmallView cardView in _cards)
            {
                cardView.onPressed -= OnCardPressed;
            }
        }

        /// <summary>
        /// Uses the same placement rules as the claim popup with smaller default spacing (25, 15).
        /// Three rewards make a triangle; any other count makes a centred row 2*deltaX apart.
        /// </summary>
        public void LayoutRewardViews(List<Collection.Reward> rewards)
        {
            int count = _rewardViews.Length;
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
                    _rewardViews[i].transform.localPosition = new Vector3((-_rewardViews.Length + 1 + i * 2) * rewardLayoutDeltaX, 0);
                }
            }
            // Unlike the popup, every other case resets rotation to zero. Without this, a reused
            // cell that once fanned two cards would keep that tilt for a different reward set.
            int cardRewards = rewards.Count == 2 ? rewards.Sum(r => r.type == Collection.Reward.Type.Card ? 1 : 0) : 0;
            if(cardRewards == 2)
            {
                _rewardViews[0].transform.localEulerAngles = new Vector3(0, 0, 15);
                _rewardViews[1].transform.localEulerAngles = new Vector3(0, 0, -15);
            }
            else
            {
                for(int i = 0; i < _rewardViews.Length; i++)
                {
                    _rewardViews[i].transform.localEulerAngles = Vector3.zero;
                }
            }
            
        }
    }
}
