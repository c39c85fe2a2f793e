namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Alsanor.Foundation.Json;
    using Alsanor.Utils;
    using Alsanor.Utils.Math;

    /// <summary>
    /// The "collections" config: the card collections, the shop's card packs and card offers, and
    /// how many rounds in a period win a card. Card states come from the user's collected cards:
    /// a card the user holds is Collected; one that was held and traded in is Uncollected, or
    /// TradedPermanently in a unique collection; one never held is UncollectedAndUnknown; any card
    /// of a collection above the user's highest level is Locked.
    /// </summary>
    public class Collections : ICollections
    {
        private const string KEY_UNLOCK_WORLD_LEVEL = "unlockWorldLevel";
        private const string KEY_PERIOD_HOURS = "periodHours";
        private const string KEY_CARD_OFFERS_ENABLED = "cardOffersEnabled";
        private const string KEY_CARD_OFFERS_PERIOD_HOURS = "cardOffersPeriodHours";
        private const string KEY_CARD_OFFER_PRICE_RANGES = "cardOfferPriceRanges";
        private const string KEY_MIN = "min";
        private const string KEY_MAX = "max";
        private const string KEY_CARDS_UNLOCK_INFO = "cardsUnlockInfo";
        private const string KEY_EVENT_CARDS_UNLOCK_INFO = "eventCardsUnlockInfo";
        private const string KEY_NUM_ROUNDS_TO_UNLOCK_CARD = "numRoundsToUnlockCard";
        private const string KEY_TIER_UNLOCKED_MINIMUM = "tierUnlockedMinimum";
        private const string KEY_TIER_INFO = "tierInfo";
        private const string KEY_HARD_CURRENCY_VALUE = "hardCurrencyValue";
        private const string KEY_COLLECTIONS = "collections";
        private const string KEY_CARD_PACKS = "cardPacks";

        private List<Collection.CardUnlockInfo> _cardsUnlockInfo;
        private List<Collection.CardUnlockInfo> _eventCardsUnlockInfo;
        private Dictionary<Collection.Card.Tier, Collection.TierInfo> _tierInfo;
        private System.Random _random = new System.Random();

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public Collections()
        {
            unlockWorldLevel = new WorldLevelPair();
            cardOfferPriceRanges = new Dictionary<Collection.Card.Tier, Range>();
            _cardsUnlockInfo = new List<Collection.CardUnlockInfo>();
            _eventCardsUnlockInfo = new List<Collection.CardUnlockInfo>();
            _tierInfo = new Dictionary<Collection.Card.Tier, Collection.TierInfo>();
            collections = new List<Collection>();
            cardPacks = new List<CardPack>();
        }

        public WorldLevelPair unlockWorldLevel { get; private set; }

        public bool cardOffersEnabled { get; private set; }

        public int periodHours { get; private set; }

        public int cardOffersPeriodHours { get; private set; }

        public Dictionary<Collection.Card.Tier, Range> cardOfferPriceRanges { get; private set; }

        /// <summary>
        /// The event table while the user's current period is a MoreCardsPerDay period, the
        /// normal one otherwise.
        /// </summary>
        public List<Collection.CardUnlockInfo> cardsUnlockInfo
        {
            get { return user.collectionsData.isEventPeriod ? _eventCardsUnlockInfo : _cardsUnlockInfo; }
        }

        public List<Collection> collections { get; private set; }

        public List<CardPack> cardPacks { get; private set; }

        public void Update(JSONNode node)
        {
            unlockWorldLevel = new WorldLevelPair();
            unlockWorldLevel.Update(node.GetNode(KEY_UNLOCK_WORLD_LEVEL), new WorldLevelPair());
            periodHours = node.GetInt(KEY_PERIOD_HOURS);
            cardOffersEnabled = node.GetBoolean(KEY_CARD_OFFERS_ENABLED);
            cardOffersPeriodHours = node.GetInt(KEY_CARD_OFFERS_PERIOD_HOURS);

            cardOfferPriceRanges = new Dictionary<Collection.Card.Tier, Range>();
            foreach (var pair in node.GetDictionary(KEY_CARD_OFFER_PRICE_RANGES))
            {
                cardOfferPriceRanges[EnumUtils.ParseEnum<Collection.Card.Tier>(pair.Key)] = new Range
                {
                    min = pair.Value.GetInt(KEY_MIN),
                    max = pair.Value.GetInt(KEY_MAX)
                };
            }

            _cardsUnlockInfo = ParseCardsUnlockInfo(node.GetNode(KEY_CARDS_UNLOCK_INFO));
            _eventCardsUnlockInfo = ParseCardsUnlockInfo(node.GetNode(KEY_EVENT_CARDS_UNLOCK_INFO));

            _tierInfo = new Dictionary<Collection.Card.Tier, Collection.TierInfo>();
            foreach (var pair in node.GetDictionary(KEY_TIER_INFO))
            {
                _tierInfo[EnumUtils.ParseEnum<Collection.Card.Tier>(pair.Key)] = new Collection.TierInfo
                {
                    hardCurrencyValue = pair.Value.GetInt(KEY_HARD_CURRENCY_VALUE)
                };
            }

            collections = node.GetNode(KEY_COLLECTIONS).ToList(data => new Collection(data));
            // The overview lists the collections by position.
            collections.Sort((a, b) => a.position.CompareTo(b.position));
            cardPacks = node.GetNode(KEY_CARD_PACKS).ToList(data => new CardPack(data));
        }

        /// <summary>
        /// The level whose rounds count towards cards: the next one the user has not won yet.
        /// </summary>
        public WorldLevelPair GetCollectionLevel()
        {
            return user.highestWorldLevel.Next();
        }

        /// <summary>
        /// True for the level whose round would win cards now: collections must be on and
        /// unlocked, and the level must be the one not won yet.
        /// </summary>
        public bool IsCollectionLevel(WorldLevelPair currentWorldLevel)
        {
            return settings.abTests.collectionsAvailable
                && user.highestWorldLevel >= unlockWorldLevel
                && currentWorldLevel == GetCollectionLevel();
        }

        public Collection GetCollection(string id)
        {
            return collections.Find(collection => collection.id == id);
        }

        public CardPack GetCardPack(string id)
        {
            return cardPacks.Find(pack => pack.id == id);
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public Collection.Card GetCard(string id)
        {
            foreach (var collection in collections)
            {
                var card = collection.cards.Find(c => c.id == id);
                if (card != null)
                {
                    return card;
                }
            }
            return null;
        }

        /// <summary>
        /// The next card of the same collection, or null after the last one.
        /// </summary>
        public Collection.Card GetNextCard(Collection.Card currentCard)
        {
            var cards = GetCollection(currentCard.collection).cards;
            var index = cards.IndexOf(currentCard) + 1;
            return index < cards.Count ? cards[index] : null;
        }

        /// <summary>
        /// The previous card of the same collection, or null before the first one.
        /// </summary>
        public Collection.Card GetPreviousCard(Collection.Card currentCard)
        {
            var cards = GetCollection(currentCard.collection).cards;
            var index = cards.IndexOf(currentCard) - 1;
            return index >= 0 ? cards[index] : null;
        }

        public bool IsValidCardId(string id)
        {
            return GetCard(id) != null;
        }

        /// <summary>
        /// The cards a MoreCardsPerDay period adds for the rounds already played: per tier, how
        /// many more cards the event table has reached than the normal one. Tiers with no extra
        /// card are left out.
        /// </summary>
        public Dictionary<Collection.Card.Tier, int> GetDiffForEventCardUnlockInfo(int roundsPlayed)
        {
            var diff = new Dictionary<Collection.Card.Tier, int>();
            foreach (var info in _eventCardsUnlockInfo)
            {
                if (info.numRoundsToUnlockCard <= roundsPlayed)
                {
                    int amount;
                    diff.TryGetValue(info.tierUnlockedMinimum, out amount);
                    diff[info.tierUnlockedMinimum] = amount + 1;
                }
            }
            foreach (var info in _cardsUnlockInfo)
            {
                if (info.numRoundsToUnlockCard <= roundsPlayed)
                {
                    int amount;
                    diff.TryGetValue(info.tierUnlockedMinimum, out amount);
                    diff[info.tierUnlockedMinimum] = amount - 1;
                }
            }

            var result = new Dictionary<Collection.Card.Tier, int>();
            foreach (var pair in diff)
            {
                if (pair.Value > 0)
                {
                    result[pair.Key] = pair.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// A random card of the tier from the collections the user has reached, preferring cards
        /// for which alreadyCollected is false. When every one of them is already collected, any
        /// card of the tier is taken. Null only when the tier has no such card at all.
        /// </summary>
        public Collection.Card GetRandomCardInTier(Collection.Card.Tier tier, System.Predicate<string> alreadyCollected)
        {
            var cards = GetReachedCardsInTier(tier);
            var candidates = cards.FindAll(card => !alreadyCollected(card.id));
            if (candidates.Count == 0)
            {
                candidates = cards;
            }
            return candidates.Count > 0 ? candidates[_random.Next(candidates.Count)] : null;
        }

        /// <summary>
        /// Like GetRandomCardInTier, but when every card of minTier is already collected the next
        /// higher tier is tried, and so on. When all of them are collected, any card of minTier is
        /// taken.
        /// </summary>
        public Collection.Card GetRandomCardInTierOrAbove(Collection.Card.Tier minTier, System.Predicate<string> alreadyCollected)
        {
            for (var tier = minTier; tier <= Collection.Card.Tier.Legendary; tier++)
            {
                var candidates = GetReachedCardsInTier(tier).FindAll(card => !alreadyCollected(card.id));
                if (candidates.Count > 0)
                {
                    return candidates[_random.Next(candidates.Count)];
                }
            }
            return GetRandomCardInTier(minTier, alreadyCollected);
        }

        public Collection.TierInfo GetTierInfo(Collection.Card.Tier tier)
        {
            return _tierInfo[tier];
        }

        public Collection.Card.State GetCardState(string cardId)
        {
            var card = GetCard(cardId);
            var collection = GetCollection(card.collection);
            if (collection.unlockWorldLevel > user.highestWorldLevel)
            {
                return Collection.Card.State.Locked;
            }

            int count;
            if (!user.collectionsData.unlockedCards.TryGetValue(cardId, out count))
            {
                return Collection.Card.State.UncollectedAndUnknown;
            }
            if (count > 0)
            {
                return Collection.Card.State.Collected;
            }
            return collection.unique ? Collection.Card.State.TradedPermanently : Collection.Card.State.Uncollected;
        }

        /// <summary>
        /// A further copy of the card would be a duplicate: the user holds it already, or traded
        /// it in for good.
        /// </summary>
        public bool IsDuplicate(string cardId)
        {
            var state = GetCardState(cardId);
            return state == Collection.Card.State.Collected || state == Collection.Card.State.TradedPermanently;
        }

        public List<Collection.Card> GetFilteredCardsInTier(Collection.Card.Tier tier, System.Predicate<Collection.Card> filter)
        {
            var filtered = new List<Collection.Card>();
            foreach (var collection in collections)
            {
                filtered.AddRange(collection.cards.FindAll(card => card.tier == tier && filter(card)));
            }
            return filtered;
        }

        public List<Collection> GetCompletedCollections(Dictionary<string, int> cardsAlreadyCollected, bool includeUniqueCollections=false)
        {
            return collections.FindAll(collection => (includeUniqueCollections || !collection.unique) && IsCompleted(cardsAlreadyCollected, collection));
        }

        /// <summary>
        /// Every card of the collection is held at least once.
        /// </summary>
        public bool IsCompleted(Dictionary<string, int> cardsAlreadyCollected, Collection collection)
        {
            foreach (var card in collection.cards)
            {
                int count;
                if (!cardsAlreadyCollected.TryGetValue(card.id, out count) || count <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The rounds played as a fraction of the rounds that win the period's last card, at most
        /// 1; 0 without any card to win.
        /// </summary>
        public float GetPeriodProgress(int roundsPlayedInPeriod)
        {
            int roundsForAllCards = 0;
            foreach (var info in cardsUnlockInfo)
            {
                roundsForAllCards = System.Math.Max(roundsForAllCards, info.numRoundsToUnlockCard);
            }
            return roundsForAllCards > 0 ? System.Math.Min(1f, (float)roundsPlayedInPeriod / roundsForAllCards) : 0f;
        }

        private List<Collection.Card> GetReachedCardsInTier(Collection.Card.Tier tier)
        {
            var cards = new List<Collection.Card>();
            foreach (var collection in collections)
            {
                if (collection.unlockWorldLevel <= user.highestWorldLevel)
                {
                    cards.AddRange(collection.cards.FindAll(card => card.tier == tier));
                }
            }
            return cards;
        }

        private static List<Collection.CardUnlockInfo> ParseCardsUnlockInfo(JSONNode data)
        {
            return data.ToList(node => new Collection.CardUnlockInfo
            {
                numRoundsToUnlockCard = node.GetInt(KEY_NUM_ROUNDS_TO_UNLOCK_CARD),
                tierUnlockedMinimum = EnumUtils.ParseEnum<Collection.Card.Tier>(node.GetString(KEY_TIER_UNLOCKED_MINIMUM))
            });
        }
    }
}
