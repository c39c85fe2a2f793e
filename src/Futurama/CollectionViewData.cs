/*
 * Plain fields for showing one collection: ID, a card list and a card-state list, rewards, texts,
 * and flags for claiming, icons, locking, permanence and double rewards. Nothing here computes or
 * checks them.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class CollectionViewData
    {
        public string id;

        public List<Collection.Card> cards;
        public List<Collection.Card.State> cardStates;

        public List<Collection.Reward> rewards;

        public string titleText;
        public string claimButtonText;
        public string amountText;
        public bool canClaim;
        public bool showInfoIcon;
        public bool showCompletedIcon;

        public bool rewardsActive;

        public bool locked;

        public bool isRewardPermanent;

        public bool doubleRewardsEventActive;
    }
}
