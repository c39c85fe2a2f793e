/*
 * Holds the starter pack offer settings, starting from built-in defaults and updated in place from
 * a JSON node.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Plain holder that pairs an item type string with an amount.
    /// </summary>
    public class StarterPackItem
    {
        public string type;
        public int amount;
    }

    public class StarterPackConfig : IUpdateable
    {
        private const string KEY_UNLOCK_LEVEL = "unlockLevel";
        private const string KEY_TIMER_HOURS = "timerHours";
        private const string KEY_CONTENT = "content";
        private const string KEY_PRODUCT_IDENTIFIER = "productIdentifier";
        private const string KEY_TYPE = "type";
        private const string KEY_AMOUT = "amount";
        private const string KEY_DISCOUNT = "discount";

        /// <summary>
        /// These defaults apply until Update provides values for the matching keys.
        /// </summary>
        public StarterPackConfig()
        {
            unlockLevel = 22;
            timerHours = 72;
            discount = 80;
            productIdentifier = "starter_pack_1";
            content = new List<OfferPackageData.Item>();
        }

        public int unlockLevel { get; set; }
        public int timerHours { get; set; }
        public List<OfferPackageData.Item> content { get; set; }
        public string productIdentifier { get; set; }
        public int discount { get; set; }

        /// <summary>
        /// Scalar fields keep their current value when a key is missing, but content is always
        /// cleared first, so a node without a content collection leaves the pack with no items.
        /// </summary>
        public void Update(JSONNode data)
        {
            unlockLevel = data.GetInt(KEY_UNLOCK_LEVEL, unlockLevel);
            timerHours = data.GetInt(KEY_TIMER_HOURS, timerHours);
            productIdentifier = data.GetString(KEY_PRODUCT_IDENTIFIER, productIdentifier);
            discount = data.GetInt(KEY_DISCOUNT, discount);
            content.Clear();
            var collection = data.GetCollection(KEY_CONTENT);
            if (collection != null) {
                foreach (var node in collection) {
                    // Each node becomes an OfferPackageData.Item built by its constructor.
                    content.Add(new OfferPackageData.Item(node));
                }
            }
    
        }
    }
}
