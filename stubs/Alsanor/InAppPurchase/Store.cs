// Stand-in for the maker's in-app purchase types (Alsanor.InAppPurchase, modelled on Unity IAP): store listener and controller, products, transactions and purchase events.
using System;
using System.Collections.Generic;

namespace Alsanor.InAppPurchase
{
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        Unknown,
    }

    public enum TransactionErrorCode
    {
        ProductNotAvailable,
        PaymentNotAllowed,
        ValidationError,
        Unknown,
    }

    public class Product
    {
        public Product(string productId, string priceText, float priceAmount, string currencyCode)
        {
            this.productId = productId;
            this.priceText = priceText;
            this.priceAmount = priceAmount;
            this.currencyCode = currencyCode;
        }

        public string productId { get; private set; }

        public string priceText { get; private set; }

        public float priceAmount { get; private set; }

        public string currencyCode { get; private set; }
    }

    public class Transaction
    {
        public string productId { get; set; }

        public string transactionId { get; set; }

        public string receiptInBase64 { get; set; }

        public string signature { get; set; }

        public Dictionary<string, object> trackingData { get; set; }
    }

    public class PurchaseEventArgs : EventArgs
    {
        public PurchaseEventArgs(Transaction transaction)
        {
            this.transaction = transaction;
        }

        public Transaction transaction { get; private set; }
    }

    public class PurchaseFailedEventArgs : EventArgs
    {
        public PurchaseFailedEventArgs(Product purchasedProduct, PurchaseFailureReason reason, string message)
        {
            this.purchasedProduct = purchasedProduct;
            this.reason = reason;
            this.message = message;
        }

        public Product purchasedProduct { get; private set; }

        public PurchaseFailureReason reason { get; private set; }

        public string message { get; private set; }
    }

    public interface IStoreController
    {
        List<Product> Products { get; }

        void InitiatePurchase(string productId);

        void ConfirmPendingPurchase(Product product);

        void ReinitializeProductsAndTransactions();
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);

        void OnInitializedFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(PurchaseFailedEventArgs e);

        void OnPurchaseDeferred(string productId);
    }
}
