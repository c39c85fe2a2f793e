/*
 * Describes one purchasable product and fills it from a JSON node, with a type telling which kind
 * of offer it belongs to.
 */
using UnityEngine;
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class Product : IUpdateable
    {
        public enum Type
        {
            Currency,
            StarterPack,
            Offer,
            DailyBucks,
        };


        private const string AMOUNT_GAINED_KEY = "amountGained";
        private const string PRODUCT_IDENTIFIER_KEY = "productIdentifier";
        private const string PRICE_US_DOLLARS_KEY = "priceUSDollars";
        private const string EXTRA_AMOUNT = "extraAmount";
        private const string POPULAR_CHOICE = "popular";
        private const string MINIMUM_AMOUNT_SPENT_USD = "minimumAmountSpentUSD";
        private const string TYPE_KEY = "type";

        /// <summary>
        /// Pricing.productInfos passes this value to PaymentService.ProductInfo as its amount.
        /// </summary>
        public int amountGained { get; set; }
        public string productIdentifier { get; set;}
        public float priceUSDollars { get; set;}
        public float minimumAmountSpentUSD {get; set;}
        public int extraAmount { get; set; }
        public bool popularChoice { get; set; }
        public Type type { get; set; }

        public Product() {}
        /// <summary>
        /// Every field is reset on each call, so a missing key yields 0, null or false rather than
        /// keeping the previous value.
        /// </summary>
        public void Update(JSONNode data)
        {
            amountGained = data.GetInt(AMOUNT_GAINED_KEY, 0);
            productIdentifier = data.GetString(PRODUCT_IDENTIFIER_KEY, null);
            priceUSDollars = data.GetFloat(PRICE_US_DOLLARS_KEY, 0);
            minimumAmountSpentUSD = data.GetFloat(MINIMUM_AMOUNT_SPENT_USD, 0);
            extraAmount = data.GetInt(EXTRA_AMOUNT, 0);
            popularChoice = data.GetBoolean(POPULAR_CHOICE, false);
            // The type string is parsed into the enum, and a node without a type key yields
            // Currency.
            type = EnumUtils.ParseEnum<Type>(data.GetString(TYPE_KEY, Type.Currency.ToString()));
        }

    }

}
