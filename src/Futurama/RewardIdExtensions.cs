/*
 * Classifies RewardId values into boosts, individual cards and card packs, and turns a card reward
 * into its collection tier. The three groups share no members, so at most one of the predicates is
 * true for any reward.
 */
namespace Alsanor.Futurama
{
    public static class RewardIdExtensions
    {
        public static bool IsBoost(this RewardId reward)
        {
            return reward == RewardId.Spheroboom
                || reward == RewardId.Doomlivery
                || reward == RewardId.Superslurm
                || reward == RewardId.Doomba
                || reward == RewardId.BoosterPack
                || reward == RewardId.FreeCashSpin
                || reward == RewardId.FishyMeal;
        }

        public static bool IsCard(this RewardId reward)
        {
            return reward == RewardId.CardCommon
                || reward == RewardId.CardUncommon
                || reward == RewardId.CardRare
                || reward == RewardId.CardVeryRare
                || reward == RewardId.CardLegendary;
        }

        public static bool IsCardPack(this RewardId reward)
        {
            return reward == RewardId.PremiumPack
                || reward == RewardId.RegularPack;
        }

        /// <summary>
        /// Returns Common for any reward that is not a card, so a Common result alone does not tell
        /// CardCommon from a non-card; check IsCard first. Inside the branch, the final Legendary
        /// arm is reached only by CardLegendary, since IsCard admits just the five card values.
        /// </summary>
        public static Alsanor.Futurama.Collection.Card.Tier ToCardTier(this RewardId reward)
        {
            var tier = Collection.Card.Tier.Common;
            if (reward.IsCard())
            {
                tier = reward == RewardId.CardCommon ? Collection.Card.Tier.Common :
                    reward == RewardId.CardUncommon ? Collection.Card.Tier.Uncommon :
                    reward == RewardId.CardRare ? Collection.Card.Tier.Rare :
                    reward == RewardId.CardVeryRare ? Collection.Card.Tier.VeryRare :
                    Collection.Card.Tier.Legendary;
            }

            return tier;
        }
    }
}
