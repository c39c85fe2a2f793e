/*
 * Builds a card pack once from its JSON node; all setters are private. A missing id gives null and
 * a missing price gives 0. A missing content list leaves the pack empty.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A pack of cards sold in the collections shop. Content lists one tier per card, by name.
    /// </summary>
    public class CardPack
    {
        private const string KEY_ID = "id";
        private const string KEY_CONTENT = "content";
        private const string KEY_PRICE = "price";

        public CardPack(JSONNode data)
        {
            id = data.GetString(KEY_ID, null);
            price = data.GetInt(KEY_PRICE, 0);
            content = new List<Collection.Card.Tier>();
            var tiers = data.GetCollection(KEY_CONTENT);
            if (tiers != null)
            {
                foreach (var node in tiers)
                {
                    // Each entry is parsed by name, and its order is kept. For example,
                    // ["Common","Common","Rare"] gives three cards, two of them Common.
                    content.Add(EnumUtils.ParseEnum<Collection.Card.Tier>(node.AsString()));
                }
            }
        }

        public string id { get; private set; }
        public int price { get; private set; }
        public List<Collection.Card.Tier> content { get; private set; }
    }
}
