/*
 * Holds collection settings: the unlock world and level, card offer switches with period lengths
 * in hours and per-tier price ranges, unlock info, collections and card packs. Update takes a JSON
 * node. Collections, packs and cards are resolved by string id, and cards can be stepped to the
 * next or previous one. Random cards are drawn by tier through a predicate named alreadyCollected.
 * Completion checks take a map from collected card id to an int count.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Alsanor.Foundation.Json;
    using Alsanor.Utils.Math;

    public interface ICollections
    {
        WorldLevelPair unlockWorldLevel { get; }

        bool cardOffersEnabled { get; }

        /// <summary>
        /// This is kept apart from cardOffersPeriodHours, so the collection period and the card
        /// offer period can differ.
        /// </summary>
        int periodHours { get; }

        int cardOffersPeriodHours { get; }

        /// <summary>
        /// Each tier maps to a Range from Alsanor.Utils.Math, written fully qualified here.
        /// </summary>
        Dictionary<Collection.Card.Tier, Alsanor.Utils.Math.Range> cardOfferPriceRanges { get; }

        List<Collection.CardUnlockInfo> cardsUnlockInfo { get; }

        List<Collection> collections { get; }

        List<CardPack> cardPacks { get; }

        /// <summary>
        /// Update takes a JSONNode from Alsanor.Foundation.Json, not a Newtonsoft or LitJson type.
        /// </summary>
        void Update(JSONNode node);

        WorldLevelPair GetCollectionLevel();
        bool IsCollectionLevel(WorldLevelPair currentWorldLevel);

        Collection GetCollection(string id);
        CardPack GetCardPack(string id);
        Collection.Card GetCard(string id);

        Collection.Card GetNextCard(Collection.Card currentCard);
        Collection.Card GetPreviousCard(Collection.Card currentCard);

        bool IsValidCardId(string id);

        /// <summary>
        /// Takes the number of rounds played and returns an int per card tier.
        /// </summary>
        Dictionary<Collection.Card.Tier, int> GetDiffForEventCardUnlockInfo(int roundsPlayed);

        Collection.Card GetRandomCardInTier(Collection.Card.Tier tier, System.Predicate<string> alreadyCollected);
        /// <summary>
        /// Unlike GetRandomCardInTier, this accepts minTier or any tier above it.
        /// </summary>
        Collection.Card GetRandomCardInTierOrAbove(Collection.Card.Tier minTier, System.Predicate<string> alreadyCollected);
        
        Collection.TierInfo GetTierInfo(Collection.Card.Tier tier);
        
        Collection.Card.State GetCardState(string cardId);
        
        bool IsDuplicate(string cardId);

        List<Collection.Card> GetFilteredCardsInTier(Collection.Card.Tier tier, System.Predicate<Collection.Card> filter);

        /// <summary>
        /// includeUniqueCollections defaults to false, so callers pass true only when unique
        /// collections should count.
        /// </summary>
        List<Collection> GetCompletedCollections(Dictionary<string, int> cardsAlreadyCollected, bool includeUniqueCollections=false);

        bool IsCompleted(Dictionary<string, int> cardsAlreadyCollected, Collection collection);

        /// <summary>
        /// Turns the rounds played in the period into a float progress value.
        /// </summary>
        float GetPeriodProgress(int roundsPlayedInPeriod);
    }
}
