/*
 * Holds the settings for a daily bucks pack, starting from fixed defaults that Update overwrites
 * from a JSON node. Duration, amount and product identifier keep their current value when a key is
 * absent, so repeated updates only change what the node supplies.
 */
namespace Alsanor.Solvovio
{
    using Alsanor.Foundation.Json;

    public class DailyBucksPackConfig : IUpdateable
    {
        private const string DURATION_KEY = "duration";
        private const string BUCKS_AMOUNT_KEY = "bucksAmount";
        private const string PRODUCT_IDENTIFIER_KEY = "productIdentifier";
        private const string ENABLED_KEY = "enabled";
        private const string ENABLED_FOR_PAYERS_KEY = "enabledForPayers";

        /// <summary>
        /// Both flags are set only by Update and stay false until it runs.
        /// </summary>
        private bool _isEnabled;
        private bool _isEnabledForPayers;

        public DailyBucksPackConfig()
        {
            this.duration = 30;
            this.bucksAmount = 100;
            this.productIdentifier = "daily_bucks";
        }

        public int duration { get; set;}
        public int bucksAmount { get; set;}
        public string productIdentifier { get; set;}

        public bool isEnabled { get { return _isEnabled; } }
        public bool isEnabledForPayers {get { return _isEnabledForPayers; } }

        public void Update(JSONNode data)
        {
            this.duration           = data.GetInt(DURATION_KEY,             this.duration);
            this.bucksAmount        = data.GetInt(BUCKS_AMOUNT_KEY,         this.bucksAmount);
            this.productIdentifier  = data.GetString(PRODUCT_IDENTIFIER_KEY,this.productIdentifier);
            // Unlike the fields above, the flags fall back to false rather than to their previous
            // value, so a node without these keys turns the pack off.
            this._isEnabled         = data.GetBoolean(ENABLED_KEY,          false);
            this._isEnabledForPayers = data.GetBoolean(ENABLED_FOR_PAYERS_KEY, false);
        }
    }

}
