/*
 * Reads an offer package from JSON: its id, store product id, discount and content items. Each
 * Item parses its type, and for Boost and Card only, its subtype into the matching enum; amount
 * defaults to 0. Update clears the item list before refilling it, so each call replaces the
 * content.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class OfferPackageData : IUpdateable
    {
        /// <summary>
        /// Only None is pinned; the rest count on from Currency = 1, so Boost is 2, UnlimitedLives
        /// is 3 and Card is 4.
        /// </summary>
        public enum ItemTypeId
        {
            None = 0,
            Currency = 1,
            Boost,
            UnlimitedLives,
            Card
        }

        public class Item
        {
            private const string KEY_TYPE = "type";
            private const string KEY_SUBTYPE = "subtype";
            private const string KEY_AMOUNT = "amount";

            public Item(JSONNode data)
            {
                itemType = data.GetString(KEY_TYPE, null).ParseEnum<ItemTypeId>();

                if (itemType == ItemTypeId.Boost)
                {
                    boostType = data.GetString(KEY_SUBTYPE, null).ParseEnum<BoostType>();
                }
                else if (itemType == ItemTypeId.Card)
                {
                    cardTier = data.GetString(KEY_SUBTYPE, null).ParseEnum<Collection.Card.Tier>();
                }

                amount = data.GetInt(KEY_AMOUNT, 0);
            }

            public ItemTypeId itemType { get; set; }
            public int amount { get; set; }

            /// <summary>
            /// Set only for Boost items, just as cardTier is set only for Card items; for other
            /// types both keep their default value.
            /// </summary>
            public BoostType boostType { get; set; }

            public Collection.Card.Tier cardTier { get; set; }
        }

        private const string KEY_ID = "id";
        private const string KEY_PRODUCT_ID = "productId";
        private const string KEY_DISCOUNT = "discount";
        private const string KEY_CONTENT = "content";

        public OfferPackageData()
        {
            items = new List<Item>();
        }

        public OfferPackageData(JSONNode data)
        {
            // The list must exist before Update runs, because Update clears it first.
            items = new List<Item>();
            Update(data);
        }

        public string id { get; set; }
        public string productId { get; set; }
        public int discount { get; set; }

        public List<Item> items { get; set; }

        public void Update(JSONNode data)
        {
            id = data.GetString(KEY_ID, null);
            productId = data.GetString(KEY_PRODUCT_ID, null);
            discount = data.GetInt(KEY_DISCOUNT, 0);

            items.Clear();
            foreach (var itemData in data.GetCollection(KEY_CONTENT, null))
            {
                items.Add(new Item(itemData));
            }
        }
    }
}
