/*
 * Keeps one boost's amount and purchased amount. Update reads them from JSON under "amount" and
 * "amountPurchased", using 0 for missing keys, and Export writes both back under the same keys.
 * currentlyUnlimited is neither read nor exported.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class BoostData
    {
        private const string AMOUNT_KEY = "amount"; 
        private const string AMOUNT_PURCHASED_KEY = "amountPurchased"; 

        public int amount { get; set; }

        public int amountPurchased { get; set; }

        public bool currentlyUnlimited { get; set; }

        public void Update(JSONNode data)
        {
            amount = data.GetInt(AMOUNT_KEY, 0);
            amountPurchased = data.GetInt(AMOUNT_PURCHASED_KEY, 0);
        }

        public IDictionary<string, int> Export()
        {
            var data = new Dictionary<string, int>();
            data[AMOUNT_KEY] = amount;
            data[AMOUNT_PURCHASED_KEY] = amountPurchased;
            return data;
        }
    }
}
