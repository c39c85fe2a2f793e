/*
 * Runs the collection rewards screen. OnShow finds the collection named in uiState. RefreshView
 * shows its rewards, or a lock message when world progress is too low, and marks a completed
 * collection for claiming. If that mark is set after base.OnShow, OnShow claims the rewards and
 * may queue a switch to the card-claim screen for the next tap. Input is blocked while the claim
 * animation plays, and a tap with nothing queued closes the screen.
 */
#region     | Usings

using System;
using System.Collections.Generic;

#endregion

namespace Alsanor.Solvovio
{
    public class ClaimRewardsMediator : ManagedMediator<IClaimRewardsView>
    {
        #region     | Inject

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ClaimCollectionRewardsSignal claimCollectionReward { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public IEvents events { get; set; }

        #endregion

        /// <summary>
        /// Holds the switch to the card-claim screen that OnShow adds after a claim.
        /// </summary>
        private readonly Queue<Action> _onTapQueue = new Queue<Action>();
        /// <summary>
        /// Set in OnShow. It is null when no collection matches the stored id, which RefreshView
        /// logs before skipping all setup.
        /// </summary>
        private Collection _collection;
        private bool _active;
        /// <summary>
        /// Set by RefreshView for a completed, unlocked collection. OnShow reads it after
        /// base.OnShow to start the claim.
        /// </summary>
        private bool _isClaiming;

        #region    | Overrides

        protected override void OnShow()
        {
            // Unique collections get the claim-reward sound and others the trade-in sound. There
            // is no sound when the id matches nothing.
            _collection = collections.collections.Find(o => o.id == uiState.collections.claimRewardCollectionId);

            //Collection View rewards that are not in parent Claim Cards state
            if(_collection != null && _collection.unique)
                audioService.Play(AudioId.CollectionsClaimReward);
            else if(_collection != null)
                audioService.Play(AudioId.CollectionsTradeInReward);

            base.OnShow();

            if (_isClaiming)
            {
                ClaimRewards();
            }

            //get card? -> open cards afterwards
            if (_isClaiming && _collection.rewards.Find(item => item.type == Collection.Reward.Type.Card) != null ||
                _isClaiming && user.collectionsData.rewardExtraCard > 0)
            {
                // && binds tighter than ||, so this is queued only while claiming and when a Card
                // reward exists or rewardExtraCard is above 0. It runs on the first tap after the
                // reward animation.
                _onTapQueue.Enqueue(delegate
                {
                    managedViewEvent.Dispatch("!ClaimCards");
                });
            }
        }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onTap += OnTap;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onTap -= OnTap;
        }

        /// <summary>
        /// Input is enabled here unless the collection turns out completed and unlocked.
        /// doubleRewards is computed from the full reward list, before a locked collection swaps it
        /// for an empty one.
        /// </summary>
        public override void RefreshView()
        {
            if (_collection == null)
            {
                Log.Error("CLAIM REWARDS : CLAIM REWARDS REFRESH VIEW CALLED WITH EMTPY COLLECTION", string.Empty);
                return;
            }

            //activate on complete init
            _active = true;

            //is reward still locked by world progress?
            var isLockedRewardCollection = _collection.unlockWorldLevel > user.highestWorldLevel;

            //fetch rewards
            var rewards = _collection.rewards;

            //check if rewards are in a double rewards event
            bool doubleRewards = GetDoubleRewards(rewards);

            //extra card active?
            var extraCard = user.collectionsData.rewardExtraCard > 0;

            //setup view
            view.titleText = localizationService.GetText("ui_collectible_claim_rewards_title");
            // The title shows locked or info text, and is overwritten with the received text if
            // the collection is already complete.
            view.rewardTitleText = isLockedRewardCollection ? localizationService.GetText("ui_collections_rewardinfo_locked") : localizationService.GetText("ui_collections_rewardinfo_info");

            view.locked = isLockedRewardCollection;

            if (!isLockedRewardCollection)
            {
                view.descriptionText = GetRewardDescription(rewards);

                //collection completed? claim rewards right away
                if (collections.IsCompleted(user.collectionsData.unlockedCards, _collection))
                {
                    // Input stays off until ClaimRewards' animation callback turns it back on.
                    _active = false;
                    _isClaiming = true;
                    view.rewardTitleText = localizationService.GetText("ui_collections_rewardinfo_rewardreceived");
                }
            }
            else
            {
                // Locked rewards are hidden by passing an empty list. The description names the
                // global level index of the unlock level.
                rewards = new List<Collection.Reward>();
                view.descriptionText = localizationService.GetText("ui_collections_reward_locked", LevelDataProvider.CalculateGlobalLevelIndex(_collection.unlockWorldLevel.world, _collection.unlockWorldLevel.level));
            }

            view.DisplayReward(rewards, doubleRewards, extraCard);
        }

        /// <summary>
        /// True only during the DoubleCollectionRewards event and only if no reward is a
        /// BarExtension or ExtraLife. For example, Currency plus ExtraLife returns false.
        /// </summary>
        private bool GetDoubleRewards(List<Collection.Reward> rewards)
        {
            //check if the event is active
            if(events.currentEventType != EventTypeId.DoubleCollectionRewards)
            {
                return false;
            }

            //lives & bar extensions rewards are not multiplied
            if (rewards.Find(item => item.type == Collection.Reward.Type.BarExtension || item.type == Collection.Reward.Type.ExtraLife) != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Types are checked in a fixed order and only the first one present is described:
        /// BarExtension, ExtraLife, ExtraCard, Card, Boosts, Currency, UnlimitedLives, then Ship.
        /// An empty list yields only the optional extra-card line.
        /// </summary>
        private string GetRewardDescription(List<Collection.Reward> rewards)
        {
            var description = string.Empty;

            // Multiple rewards of the same type are grouped together
            var rewardTypes = new HashSet<Collection.Reward.Type>();
            rewards.ForEach(delegate (Collection.Reward reward)
            {
                rewardTypes.Add(reward.type);
            });

            if (rewardTypes.Contains(Collection.Reward.Type.BarExtension))
            {
                description = localizationService.GetText("ui_collections_reward_dailybarextension");
            }
            else if (rewardTypes.Contains(Collection.Reward.Type.ExtraLife))
            {
                description = localizationService.GetText("ui_collections_reward_extralive");
            }
            else if (rewardTypes.Contains(Collection.Reward.Type.ExtraCard))
            {
                description = localizationService.GetText("ui_collections_reward_extracard");
            }
            else if (rewardTypes.Contains(Collection.Reward.Type.Card))
            {
                List<Collection.Reward> cards = rewards.FindAll(item => item.type == Collection.Reward.Type.Card);

                // Counts Card rewards per tier. Two Common and one Rare give a multiple-cards line
                // with 2 for Common and a single-card line for Rare, joined by a comma and
                // newline.
                Dictionary<Collection.Card.Tier, int> rewardsMap = new Dictionary<Collection.Card.Tier, int>();
                foreach (var card in cards)
                {
                    if (!rewardsMap.ContainsKey(card.cardTier))
                    {
                        rewardsMap[card.cardTier] = 0;
                    }
                    rewardsMap[card.cardTier]++;
                }

                foreach (var card in rewardsMap)
                {
                    if (!String.IsNullOrEmpty(description))
                    {
                        description += ",\n";
                    }

                    if (card.Value <= 1)
                    {
                        description += localizationService.GetText("ui_collections_reward_1card", localizationService.GetText(card.Key.ToLocaKey()));
                    }
                    else
                    {
                        description += localizationService.GetText("ui_collections_reward_multiplecards", card.Value, localizationService.GetText(card.Key.ToLocaKey()));
                    }
                }
            }
            else if (rewardTypes.Contains(Collection.Reward.Type.Boosts))
            {
                var boosts = rewards.FindAll(item => item.type == Collection.Reward.Type.Boosts);

                // Boosts are counted per type and written as count, x, then name. Three of one
                // boost give 3x followed by its localized name.
                var rewardsMap = new Dictionary<BoostType, int>();

                boosts.ForEach(delegate (Collection.Reward o)
                {
                    if (rewardsMap.ContainsKey(o.boostType))
                    {
                        rewardsMap[o.boostType] += 1;
                    }
                    else
                    {
                        rewardsMap.Add(o.boostType, 1);
                    }
                });

                foreach (var boostType in rewardsMap.Keys)
                {
                    if (!String.IsNullOrEmpty(description))
                    {
                        description += ",\n";
                    }

                    var boostName = localizationService.GetText("boosts_name_" + boostType);

                    description += string.Format("{0}x {1}", rewardsMap[boostType], boostName);
                }
            }
            else if (rewardTypes.Contains(Collection.Reward.Type.Currency))
            {
                // Only the first Currency reward's amount is shown.
                var currency = rewards.Find(item => item.type == Collection.Reward.Type.Currency);
                description = localizationService.GetText("ui_collections_reward_currency", currency.amount);
            }
            else if (rewardTypes.Contains(Collection.Reward.Type.UnlimitedLives))
            {
                var infinityLives = rewards.Find(item => item.type == Collection.Reward.Type.UnlimitedLives);
                description = localizationService.GetText("ui_collections_infinitelives", infinityLives.amount);
            }
            else if (rewardTypes.Contains(Collection.Reward.Type.Ship))
            {
                // The ship id is taken from the first reward in the list and lowercased into the
                // key.
                description = localizationService.GetText("ui_collections_reward_" + rewards[0].shipId.ToString().ToLower());
            }

            // A pending extra card appends a plus line and one Common card line after whatever was
            // described above.
            if (user.collectionsData.rewardExtraCard > 0)
            {
                description += string.Format("\n+\n{0}", localizationService.GetText("ui_collections_reward_1card", localizationService.GetText(Collection.Card.Tier.Common.ToLocaKey())));
            }

            return description;
        }

        /// <summary>
        /// Input is off from the claim dispatch until the reward animation completes.
        /// </summary>
        private void ClaimRewards()
        {
            //gather rewards - disable input
            _active = false;
            claimCollectionReward.Dispatch(_collection.id);

            audioService.Play(AudioId.LevelWon);

            view.PlayRewardAnimation(delegate
            {
                _active = true;
            });
        }

        /// <summary>
        /// Queued actions come before closing, so the first tap after a claim with a card opens
        /// card claiming instead of closing.
        /// </summary>
        private void OnTap()
        {
            IfAcceptingInput(() =>
            {
                if (_onTapQueue.Count > 0)
                {
                    _onTapQueue.Dequeue()();
                }
                else
                {
                    OnClose();
                }
            });
        }

        private void OnClose()
        {
            IfAcceptingInput(() =>
            {
                managedViewEvent.Dispatch("!Close");
            });
        }

        #endregion

        #region     | Input

        protected override bool IsAcceptingInput()
        {
            return _active && base.IsAcceptingInput();
        }

        #endregion
    }
}
