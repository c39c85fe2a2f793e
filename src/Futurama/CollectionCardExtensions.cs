/*
 * Maps card tiers and card states to localization keys for display, through two extension methods
 * that each use a switch with a default branch, so every input value, listed or not, gets a key.
 */
namespace Alsanor.Futurama
{
    /// <summary>
    /// Localization keys for card tiers and card states.
    /// </summary>
    public static class CollectionCardExtensions
    {
        public static string ToLocaKey(this Collection.Card.Tier tier)
        {
            switch (tier)
            {
                case Collection.Card.Tier.Uncommon:
                    return LocalizationKey.UI_COLLECTIBLE_TIER_UNCOMMON;
                case Collection.Card.Tier.Rare:
                    return LocalizationKey.UI_COLLECTIBLE_TIER_RARE;
                case Collection.Card.Tier.VeryRare:
                    return LocalizationKey.UI_COLLECTIBLE_TIER_VERY_RARE;
                case Collection.Card.Tier.Legendary:
                    return LocalizationKey.UI_COLLECTIBLE_TIER_LEGENDARY;
                // Common has no case of its own and lands here, as does any tier value without a
                // case, so an unexpected tier still shows as common.
                default:
                    return LocalizationKey.UI_COLLECTIBLE_TIER_COMMON;
            }
        }

        /// <summary>
        /// Every state that is not locked, collected or traded reads as uncollected.
        /// </summary>
        public static string ToLocaKey(this Collection.Card.State state)
        {
            switch (state)
            {
                case Collection.Card.State.Locked:
                    return LocalizationKey.UI_COLLECTIBLE_CARD_LOCKED;
                case Collection.Card.State.Collected:
                    return LocalizationKey.UI_COLLECTIBLE_CARD_COLLECTED;
                case Collection.Card.State.TradedPermanently:
                    return LocalizationKey.UI_COLLECTIBLE_CARD_TRADED;
                // Both Uncollected and UncollectedAndUnknown reach this branch, so they share one
                // key and read the same on screen.
                default:
                    return LocalizationKey.UI_COLLECTIBLE_CARD_UNCOLLECTED_UNKNOWN;
            }
        }
    }
}
