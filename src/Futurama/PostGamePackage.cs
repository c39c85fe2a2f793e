using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A package sold after a round: extra moves (or health) and boosts for a price in currency.
    /// </summary>
    public class PostGamePackage : IUpdateable
    {
        private const string KEY_MOVES = "moves";
        private const string KEY_PRICE = "price";
        private const string KEY_BOOSTS = "boosts";

        public PostGamePackage()
        {
            boosts = new List<BoostType>();
        }

        public int moves { get; set; }
        public int price { get; set; }
        public IList<BoostType> boosts { get; private set; }

        /// <summary>
        /// Boosts are listed by name. A missing key gives 0 or no boosts.
        /// </summary>
        public void Update(JSONNode data)
        {
            moves = data.GetInt(KEY_MOVES, 0);
            price = data.GetInt(KEY_PRICE, 0);
            boosts = new List<BoostType>();
            var boostNames = data.GetCollection(KEY_BOOSTS);
            if (boostNames != null)
            {
                foreach (var node in boostNames)
                {
                    boosts.Add(EnumUtils.ParseEnum<BoostType>(node.AsString()));
                }
            }
        }
    }
}
