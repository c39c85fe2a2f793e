using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One card collection from the "collections" config: its cards and the rewards for
    /// completing it. A unique collection is claimed once and keeps its cards.
    /// </summary>
    public class Collection
    {
        private const string KEY_ID = "id";
        private const string KEY_POSITION = "position";
        private const string KEY_UNIQUE = "unique";
        private const string KEY_UNLOCK_WORLD_LEVEL = "unlockWorldLevel";
        private const string KEY_CARDS = "cards";
        private const string KEY_REWARDS = "rewards";

        /// <summary>
        /// A collectible card. Its collection is the id of the collection that lists it.
        /// </summary>
        public class Card
        {
            private const string KEY_ID = "id";
            private const string KEY_CARD_NUMBER = "cardNumber";
            private const string KEY_TIER = "tier";
            private const string KEY_EPISODE = "episode";

            /// <summary>
            /// Rarity, from Common (0) to Legendary (4). Views index their per-tier art by the
            /// value, and "or above" lookups rely on the order.
            /// </summary>
            public enum Tier
            {
                Common = 0,
                Uncommon = 1,
                Rare = 2,
                VeryRare = 3,
                Legendary = 4
            }

            /// <summary>
            /// A card's state for the player.
            /// </summary>
            public enum State
            {
                Initial,
                Locked,
                Uncollected,
                UncollectedAndUnknown,
                Collected,
                TradedPermanently
            }

            /// <summary>
            /// The id of the collection that lists a card, where a collection's id is asked for.
            /// The config's ids are names, so a number's format leaves them as they are.
            /// </summary>
            public struct CollectionId
            {
                private readonly string id;

                public CollectionId(string id)
                {
                    this.id = id;
                }

                public static implicit operator string(CollectionId collection)
                {
                    return collection.id;
                }

                public string ToString(string format)
                {
                    return id;
                }

                public override string ToString()
                {
                    return id;
                }
            }

            public Card(JSONNode data, string collection)
            {
                id = data.GetString(KEY_ID, null);
                this.collection = new CollectionId(collection);
                tier = EnumUtils.ParseEnum<Tier>(data.GetString(KEY_TIER, Tier.Common.ToString()));
                episode = data.GetString(KEY_EPISODE, string.Empty);
                cardNumberText = data.GetInt(KEY_CARD_NUMBER, 0).ToString();
            }

            public string id { get; private set; }
            public CollectionId collection { get; private set; }
            public Tier tier { get; private set; }
            public string episode { get; private set; }
            public string cardNumberText { get; private set; }
        }

        /// <summary>
        /// A reward for completing a collection. The subtype names the boost, the card tier or the
        /// ship, as the reward type needs.
        /// </summary>
        public class Reward
        {
            private const string KEY_TYPE = "type";
            private const string KEY_SUBTYPE = "subtype";
            private const string KEY_AMOUNT = "amount";

            /// <summary>
            /// Parsed by name from the "type" key.
            /// </summary>
            public enum Type
            {
                Currency,
                ExtraLife,
                BarExtension,
                Boosts,
                Card,
                ExtraCard,
                UnlimitedLives,
                Ship
            }

            public Reward(JSONNode data)
            {
                type = EnumUtils.ParseEnum<Type>(data.GetString(KEY_TYPE, null));
                amount = data.GetInt(KEY_AMOUNT, 0);

                if (type == Type.Boosts)
                {
                    boostType = EnumUtils.ParseEnum<BoostType>(data.GetString(KEY_SUBTYPE, null));
                }
                else if (type == Type.Card)
                {
                    cardTier = EnumUtils.ParseEnum<Card.Tier>(data.GetString(KEY_SUBTYPE, null));
                }
                else if (type == Type.Ship)
                {
                    shipId = EnumUtils.ParseEnum<ShipId>(data.GetString(KEY_SUBTYPE, null));
                }
            }

            public Type type { get; private set; }

            /// <summary>
            /// Currency, boosts, or minutes of unlimited lives.
            /// </summary>
            public int amount { get; private set; }
            public BoostType boostType { get; private set; }
            public Card.Tier cardTier { get; private set; }
            public ShipId shipId { get; private set; }
        }

        /// <summary>
        /// What a card of one tier is worth when it is traded in as a duplicate.
        /// </summary>
        public class TierInfo
        {
            public int hardCurrencyValue { get; set; }
        }

        /// <summary>
        /// After numRoundsToUnlockCard rounds in a period, the player wins a card of at least
        /// tierUnlockedMinimum.
        /// </summary>
        public class CardUnlockInfo
        {
            public int numRoundsToUnlockCard { get; set; }
            public Card.Tier tierUnlockedMinimum { get; set; }
        }

        public Collection(JSONNode data)
        {
            id = data.GetString(KEY_ID, null);
            position = data.GetInt(KEY_POSITION, 0);
            unique = data.GetBoolean(KEY_UNIQUE, false);
            // A missing unlock level leaves the collection open from world 0, level 0.
            unlockWorldLevel = new WorldLevelPair();
            unlockWorldLevel.Update(data.GetNode(KEY_UNLOCK_WORLD_LEVEL, null), new WorldLevelPair());

            cards = new List<Card>();
            var cardNodes = data.GetCollection(KEY_CARDS);
            if (cardNodes != null)
            {
                foreach (var node in cardNodes)
                {
                    cards.Add(new Card(node, id));
                }
            }

            rewards = new List<Reward>();
            var rewardNodes = data.GetCollection(KEY_REWARDS);
            if (rewardNodes != null)
            {
                foreach (var node in rewardNodes)
                {
                    rewards.Add(new Reward(node));
                }
            }
        }

        public string id { get; private set; }

        /// <summary>
        /// Place in the collections overview.
        /// </summary>
        public int position { get; private set; }
        public bool unique { get; private set; }
        public WorldLevelPair unlockWorldLevel { get; private set; }
        public List<Card> cards { get; private set; }
        public List<Reward> rewards { get; private set; }
    }
}
