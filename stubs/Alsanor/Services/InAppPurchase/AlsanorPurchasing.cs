// Stand-in for the maker's store front (Alsanor.Services.InAppPurchase and .Configuration): the store opens with the products it is given, and a purchase is never paid unless a test sets AlsanorPurchasing.testPurchaseResult.
using System;
using System.Collections.Generic;

namespace Alsanor.Services.InAppPurchase
{
    using Alsanor.InAppPurchase;
    using Alsanor.Services.InAppPurchase.Configuration;

    public static class AlsanorPurchasing
    {
        // Test hook, never set by the game: true makes purchases paid.
        public static bool testPurchaseResult;

        // Opens at once. The store knows no prices, so the products have none.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (string productId in builder.productIds)
            {
                products.Add(new Product(productId, string.Empty, 0f, null));
            }
            listener.OnInitialized(new LocalStoreController(listener, products));
        }

        private class LocalStoreController : IStoreController
        {
            private readonly IStoreListener _listener;

            public LocalStoreController(IStoreListener listener, List<Product> products)
            {
                _listener = listener;
                Products = products;
            }

            public List<Product> Products { get; private set; }

            // Answers at once: not paid, unless a test set testPurchaseResult.
            public void InitiatePurchase(string productId)
            {
                Product product = Products.Find(p => p.productId == productId);
                if (testPurchaseResult)
                {
                    _listener.ProcessPurchase(new PurchaseEventArgs(new Transaction
                    {
                        productId = productId,
                        transactionId = Guid.NewGuid().ToString(),
                        receiptInBase64 = string.Empty,
                        signature = string.Empty,
                    }));
                }
                else
                {
                    _listener.OnPurchaseFailed(new PurchaseFailedEventArgs(product ?? new Product(productId, string.Empty, 0f, null),
                        PurchaseFailureReason.PaymentDeclined, "The payment was not made"));
                }
            }

            public void ConfirmPendingPurchase(Product product)
            {
            }

            public void ReinitializeProductsAndTransactions()
            {
                _listener.OnInitialized(this);
            }
        }
    }
}

namespace Alsanor.Services.InAppPurchase.Configuration
{
    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ConfigurationBuilder
    {
        private readonly List<string> _productIds = new List<string>();
        private readonly GooglePlayConfiguration _googlePlay = new GooglePlayConfiguration();

        internal IList<string> productIds
        {
            get { return _productIds; }
        }

        public ConfigurationBuilder AddConsumableProducts(IEnumerable<string> productIds)
        {
            _productIds.AddRange(productIds);
            return this;
        }

        public T Configure<T>() where T : class
        {
            return _googlePlay as T;
        }

        private class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key)
            {
            }
        }
    }
}
