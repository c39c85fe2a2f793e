/*
 * Wraps the in-app purchasing store for the game: it registers consumable products, keeps their
 * store data and formatted prices, and turns store callbacks into purchase results broadcast
 * through signals. RequestProductInfo builds the product list and starts or refreshes the store.
 * The store answers through OnInitialized or OnInitializedFailed, and those handlers fill or clear
 * the product and price caches. A purchase goes from Buy to the store, then to ProcessPurchase,
 * then to receipt validation, and ends in TransactionComplete. Failures, cancels and deferrals
 * also end in TransactionComplete. The lifecycle service is switched to native mode while the
 * store is in charge and back to Unity mode afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Promises;
using UnityEngine;
using Alsanor.InAppPurchase;
using Alsanor.Services.InAppPurchase;
using Alsanor.Services.InAppPurchase.Configuration;
using Alsanor.Services.Payment;
using Log = Futurama_Alsanor.Log;

namespace Alsanor.Futurama
{
    using StoreProduct = Alsanor.InAppPurchase.Product;

    public class PaymentService : MonoBehaviour, IStoreListener, IPaymentService
    {
        public TextAsset supportedCharacterAsset;

        /// <summary>
        /// Products the store returned on its last successful initialization; cleared when
        /// initialization fails.
        /// </summary>
        private List<StoreProduct> _products = new List<StoreProduct>();
        /// <summary>
        /// Configured products keyed by id, sorted by id; GetAmount and GetPriceUSDollars read the
        /// amount and USD price from here.
        /// </summary>
        private IDictionary<string, ProductInfo> _productInfoMap = new SortedDictionary<string, ProductInfo>();
        /// <summary>
        /// Display price per product id, rebuilt on every OnInitialized.
        /// </summary>
        private Dictionary<string, string> _idFormattedPriceMap = new Dictionary<string, string>();

        private string[] _productIdsArray;

        private LifeCycleService _lifeCyleService;

        private TrackingService _trackingService;

        /// <summary>
        /// Id passed to the most recent Buy, replayed by RetryToBuy.
        /// </summary>
        private string _lastId;
        /// <summary>
        /// Set after the first initialization request so later requests refresh the existing
        /// controller instead.
        /// </summary>
        private bool _initialized;
        private IStoreController _storeController;

        public enum ProductStatusUpdate
        {
            NewDataAvailable, FailedToRetrieve
        }

        public enum PurchaseResult
        {
            Success, Failed, Cancelled, Deferred
        }

        const string VALIDATED_TRANSACTIONS_PREF_KEY = "ValidatedTransactions";

        const char IDS_DELIMITER = '|';

        public PaymentServiceStatusChangedSignal paymentServiceStatusChangedSignal { private get; set; }

        public PurchaseFinishedSignal purchaseFinishedSignal { private get; set; }

        /// <summary>
        /// True until the store has initialized and again after an initialization failure.
        /// </summary>
        public bool paymentsDisabled => _storeController == null;

        public bool hasProductDetails => _products.Count != 0;

        private void Awake()
        {
            _initialized = false;
            _lifeCyleService = GetComponent<LifeCycleService>();
            _trackingService = GetComponent<TrackingService>();
        }

        /// <summary>
        /// The first call hands this object to the purchasing module as its listener. Later calls
        /// use the controller from OnInitialized, so that callback must have run before the product
        /// list is requested again.
        /// </summary>
        public void RequestProductInfo(List<ProductInfo> productInfos)
        {
            InitProductInfo(productInfos);
            var builder = new ConfigurationBuilder();
            builder.AddConsumableProducts(_productIdsArray);
            if (!_initialized)
            {
                var googleConfig = builder.Configure<IGooglePlayConfiguration>();
                googleConfig.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

                Alsanor.Services.InAppPurchase.AlsanorPurchasing.Initialize(this, builder);
                _initialized = true;
            }
            else
            {
                _storeController.ReinitializeProductsAndTransactions();
            }
        }

        public string GetPrice(string id)
        {
            string price = String.Empty;
            // When the id is absent TryGetValue sets price to null, so callers get null rather
            // than the empty string, and the assert logs the missing id.
            _idFormattedPriceMap.TryGetValue(id, out price);
            Log.Assert(!String.IsNullOrEmpty(price), "PAYMENT : COULD NOT FIND PRICE FOR ID = " + id);
            return price;
        }

        /// <summary>
        /// Rebuilds the price before a percentage discount. With a store price of 3.99 and discount
        /// 20 the amount is 3.99 / 0.8 = 4.9875, formatted with the currency pattern of the mapped
        /// culture. The result is empty when the product or its currency mapping is missing.
        /// </summary>
        public string GetOriginalPrice(string id, int discount)
        {
            string price = string.Empty;

            StoreProduct product = GetProductWithId(id);
            string currencyStringKey = string.Empty;
            if (product != null)
            {
                if (product.currencyCode != null &&
                    LocalizationConstant.cultureNameForCurrency.TryGetValue(product.currencyCode, out currencyStringKey))
                {
                    CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture(currencyStringKey);
                    price = (product.priceAmount / (1.0f - discount / 100.0f)).ToString("C", cultureInfo);
                }
            }
            else
            {
                Log.WarningFormat("PAYMENT: Couldn't get product for id: {0}", id);
            }

            return price;
        }

        /// <summary>
        /// Stores the id for RetryToBuy and switches the lifecycle service to native mode before
        /// the store UI takes over; every path ends in TransactionComplete, which switches back.
        /// </summary>
        public void Buy(string id)
        {
            _lastId = id;
            Log.Info("PAYMENT : STARTING PURCHASE " + id);
            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Native);
            var product = GetProductWithId(id);
            if (product != null)
            {
                _storeController.InitiatePurchase(id);
            }
            else if (_storeController.Products != null)
            {
                //fake unavailable product
                OnTransactionFailed(id, TransactionErrorCode.ProductNotAvailable, "product does not exist");
            }
            else
            {
                throw new InvalidOperationException("You didn't wait for products to load, or didn't use a product id received from the store. ProductId: " + id);
            }
        }

        public void RetryToBuy()
        {
            if (_lastId != null)
            {
                Buy(_lastId);
            }
        }

        public void OnInitialized(IStoreController controller)
        {
            _storeController = controller;
            Log.Info("PAYMENT : RECEIVED PRODUCTLIST COUNT = " + (_storeController.Products == null ? "null" : _storeController.Products.Count.ToString()) + " / " + _productInfoMap.Count);
            // Copies the store's product list so the caches keep this snapshot.
            _products = new List<StoreProduct>(_storeController.Products.ToArray());

            _idFormattedPriceMap.Clear();
            for (int i = 0; i < _products.Count; i++)
            {
                var product = _products[i];
                _idFormattedPriceMap[product.productId] = CreateFormattedPrice(product);
            }

            // In production, logs configured ids that the store did not return. It starts from all
            // configured ids and removes each id the store delivered.
            if (BuildEnvironmentService.type == BuildEnvironmentTypeId.Production && _products.Count < _productIdsArray.Length)
            {
                List<StoreProduct> unavailableProducts = new List<StoreProduct>(_products);

                List<string> idsInProduction = new List<string>(_productInfoMap.Keys);

                foreach (var product in unavailableProducts)
                {
                    idsInProduction.Remove(product.productId);
                }

                Log.WarningFormat("PAYMENT : THE FOLLOWING PRODUCTS ARE NO LONGER AVAILABLE [{0}]", string.Join(",", idsInProduction.ToArray()));
            }

            HandleBroadcastStatusUpdate(ProductStatusUpdate.NewDataAvailable);
        }

        /// <summary>
        /// Rebuilds the id array used to register products and the info map from the given list; a
        /// repeated id overwrites the map entry but keeps both array slots.
        /// </summary>
        private void InitProductInfo(List<ProductInfo> productInfos)
        {
            _productIdsArray = new string[productInfos.Count];
            _productInfoMap.Clear();

            for (int i = 0, count = productInfos.Count; i < count; i++)
            {
                var productInfo = productInfos[i];
                _productInfoMap[productInfo.id] = productInfo;
                _productIdsArray[i] = productInfo.id;
            }
        }

        /// <summary>
        /// Dropping the controller makes paymentsDisabled true and makes GetProductWithId return
        /// null.
        /// </summary>
        public void OnInitializedFailed(InitializationFailureReason error)
        {
            Log.WarningFormat("PAYMENT: Init store failed {0}", error);
            _storeController = null;
            _products.Clear();

            HandleBroadcastStatusUpdate(ProductStatusUpdate.FailedToRetrieve);
        }

        /// <summary>
        /// Uses the currency formatting of a mapped culture when the currency code is known.
        /// Otherwise it keeps only the characters of the store's price text that appear in
        /// supportedCharacterAsset, plus spaces, dropping any others.
        /// </summary>
        private string CreateFormattedPrice(StoreProduct product)
        {
            string formattedPrice = string.Empty;

            string currencyStringKey = string.Empty;

            if (product.currencyCode != null &&
                LocalizationConstant.cultureNameForCurrency.TryGetValue(product.currencyCode, out currencyStringKey))
            {
                CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture(currencyStringKey);
                formattedPrice = product.priceAmount.ToString("C", cultureInfo);
            }
            else
            {
                string supportedCharacters = supportedCharacterAsset.text;
                foreach (char c in product.priceText)
                {
                    if (supportedCharacters.Contains(c.ToString()) || c == ' ')
                    {
                        formattedPrice += c;
                    }
                }
            }

            return formattedPrice;
        }

        /// <summary>
        /// Returns Pending so the store keeps the transaction open. The purchase is confirmed only
        /// after validation allows it, on the main thread; a rejected receipt is reported as a
        /// ValidationError and is not confirmed.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            OnTransactionShouldFinish(e.transaction).QueueOnMainThread(result =>
            {
                if (result)
                {
                    _storeController.ConfirmPendingPurchase(GetProductWithId(e.transaction.productId));
                    OnTransactionSucceded(e.transaction.productId);
                }
                else
                {
                    OnTransactionFailed(e.transaction.productId, TransactionErrorCode.ValidationError, string.Empty);
                }
            });

            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Tracks the pre-validation funnel step and restores Unity mode. It then sends the Google
        /// Play receipt with tracking data for validation and resolves to whether the purchase
        /// should be finished.
        /// </summary>
        private Promise<bool> OnTransactionShouldFinish(Transaction transaction)
        {
            Log.Info("PAYMENT : PURCHASE STORE SUCCCESS " + transaction.productId);
            TrackPaymentFunnel("pre_validation", transaction.productId, transaction.transactionId);

            // Re-sends the go-to-background signal when the app is in background while the
            // lifecycle service is still in native mode, before the mode is switched back to
            // Unity.
            if (ShouldDispatchGotToBackground())
            {
                _lifeCyleService.goToBackgroundSignal.Dispatch();
            }

            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Unity);
            Log.Info("PAYMENT : STARTING PURCHASE VALIDATION " + transaction.productId);

            Dictionary<string, object> trackingData = GetTrackingData(transaction.trackingData);
            AddProductTrackingData(trackingData, transaction);

            var deferedObject = new Deferred<bool>();
            Promise<PaymentValidationResult>.Fulfilled fulfill = obj =>
            {
                var result = obj;
                // Only an explicit Failure result blocks finishing. Success, Error and any other
                // value finish the purchase.
                bool finishPayment = true;
                switch (result)
                {
                    case PaymentValidationResult.Success:
                        Log.Info("PAYMENT : PURCHASE VALIDATION SUCCCESS " + transaction.productId);
                        TrackPaymentFunnel("product_server_validation_true", transaction.productId, transaction.transactionId);
                        break;
                    case PaymentValidationResult.Failure:
                        Log.Info("PAYMENT : PURCHASE VALIDATION FAILURE " + transaction.productId);
                        TrackPaymentFunnel("product_server_validation_false", transaction.productId, transaction.transactionId);
                        finishPayment = false;
                        break;
                    case PaymentValidationResult.Error:
                        Log.Info("PAYMENT : PURCHASE VALIDATION ERROR (1) " + transaction.productId);
                        break;
                    default:
                        Log.WarningFormat("PAYMENT : PURCHASE VALIDATION FOR PRODUCT {0} FINISHED WITH {1} -> FINISHING PURCHASE",
                            transaction.productId, result);
                        break;
                }

                deferedObject.Fulfill(finishPayment);
            };

            // A rejected validation promise also resolves to true, so the purchase is confirmed.
            Promise<PaymentValidationResult>.Failed error = exception =>
            {
                Log.Info("PAYMENT : PURCHASE VALIDATION ERROR (2) " + transaction.productId);
                deferedObject.Fulfill(true);
            };

            PaymentValidation.ValidateGooglePlayReceiptAsync(transaction.receiptInBase64, transaction.signature, trackingData)
                .QueueOnMainThread(fulfill, error);

            return deferedObject.promise;
        }

        private bool ShouldDispatchGotToBackground()
        {
            return _lifeCyleService != null && _lifeCyleService.mode == LifeCycleService.Mode.Native &&
                   _lifeCyleService.state == LifeCycleService.State.Background &&
                   _lifeCyleService.goToBackgroundSignal != null;
        }

        /// <summary>
        /// Writes into the dictionary it receives, the transaction's own tracking data when
        /// present, and stores each payment-tracking value as its string form.
        /// </summary>
        private Dictionary<string, object> GetTrackingData(Dictionary<string, object> trackingDict)
        {
            if (trackingDict == null)
            {
                trackingDict = new Dictionary<string, object>();
            }

            if (_trackingService != null)
            {
                Dictionary<string, object> paymentTrackingData = _trackingService.GetPaymentTrackingData();
                foreach (var entry in paymentTrackingData)
                {
                    trackingDict[entry.Key] = entry.Value.ToString();
                }
            }

            return trackingDict;
        }

        private void AddProductTrackingData(Dictionary<string, object> trackingDict, Transaction transaction)
        {
            trackingDict["item"] = GetTrackingItemName(transaction);
            trackingDict["quantity"] = GetAmount(transaction.productId).ToString();
            trackingDict["price_usd"] = GetPriceUSDollars(transaction.productId).ToString();
        }

        void TrackPaymentFunnel(string step, string productId, string transactionId = null)
        {
            Dictionary<string, object> customData = _trackingService.GetPaymentTrackingData();
            _trackingService.TrackPaymentFunnel(customData,
                new TrackingCall
                {
                    paymentFunnelData = new TrackingCall.PaymentFunnelData
                    {
                        step = step,
                        stepData = productId,
                        orderId = transactionId
                    }
                });
        }

        /// <summary>
        /// Checks are ordered: an id containing both gems and sale is reported as gems; ids
        /// matching none give unknown.
        /// </summary>
        private string GetTrackingItemName(Transaction transaction)
        {
            string itemId = "unknown";

            if (transaction.productId.Contains("gems"))
            {
                itemId = "gems";
            }
            else if (transaction.productId.Contains("starter_pack"))
            {
                itemId = "starter_pack";
            }
            else if (transaction.productId.Contains("sale"))
            {
                itemId = "sale";
            }

            return itemId;
        }

        /// <summary>
        /// Returns 0 for ids not in the configured product list.
        /// </summary>
        private int GetAmount(string productId)
        {
            int amount = 0;

            ProductInfo productInfo;
            _productInfoMap.TryGetValue(productId, out productInfo);

            if (productInfo != null)
            {
                amount = productInfo.amount;
            }

            return amount;
        }

        /// <summary>
        /// Returns 0 for ids not in the configured product list, so tracking and AddPayment then
        /// record a zero amount.
        /// </summary>
        private float GetPriceUSDollars(string productId)
        {
            float priceUSDollars = 0f;

            ProductInfo productInfo;
            _productInfoMap.TryGetValue(productId, out productInfo);

            if (productInfo != null)
            {
                priceUSDollars = productInfo.priceUSDollars;
            }

            return priceUSDollars;
        }

        /// <summary>
        /// Maps store failure reasons onto the game's error codes. Only a user cancel is reported
        /// as Cancelled; every other reason becomes Failed.
        /// </summary>
        public void OnPurchaseFailed(PurchaseFailedEventArgs e)
        {
            switch (e.reason)
            {
                case PurchaseFailureReason.UserCancelled:
                    OnTransactionCancelled(e.purchasedProduct.productId, e.message);
                    break;
                case PurchaseFailureReason.ExistingPurchasePending:
                case PurchaseFailureReason.ProductUnavailable:
                case PurchaseFailureReason.PaymentDeclined:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.PaymentNotAllowed, e.message);
                    break;
                case PurchaseFailureReason.PurchasingUnavailable:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.ProductNotAvailable, e.message);
                    break;
                case PurchaseFailureReason.SignatureInvalid:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.ValidationError, e.message);
                    break;
                case PurchaseFailureReason.Unknown:
                default:
                    OnTransactionFailed(e.purchasedProduct.productId, TransactionErrorCode.Unknown, e.message);
                    break;
            }
        }

        /// <summary>
        /// Adds the USD price to tracking before the success result is broadcast.
        /// </summary>
        private void OnTransactionSucceded(string productId)
        {
            HandleUpdateTrackingService(productId);
            TransactionComplete(PurchaseResult.Success, productId);
        }

        private void OnTransactionFailed(string productId, TransactionErrorCode errorCode, string message)
        {
            Log.Warning(string.Format("PAYMENT : PURCHASE FAILED {0} {1} ({2})", productId, message, errorCode));
            TransactionComplete(PurchaseResult.Failed, productId);
        }

        private void OnTransactionCancelled(string productId, string message)
        {
            Log.Info(string.Format("PAYMENT : PURCHASE CANCELLED {0} {1}", productId, message));
            TrackPaymentFunnel("product_cancelled", productId, null);
            TransactionComplete(PurchaseResult.Cancelled, productId);
        }

        /// <summary>
        /// Shared end of every purchase path. It tracks the product_bought step whatever the
        /// result, returns the lifecycle service to Unity mode and dispatches the result signal.
        /// </summary>
        private void TransactionComplete(PurchaseResult result, string productId)
        {
            Log.Info(string.Format("PAYMENT : TRANSACTION COMPLETE PRODUCT_ID = {0}, RESULT = {1}", productId, result));
            TrackPaymentFunnel("product_bought", productId, null);
            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Unity);
            HandleBroadcastPurchaseResult(result, productId);
        }

        private void HandleUpdateTrackingService(string productIdentifier)
        {
            if (_trackingService != null)
            {
                _trackingService.AddPayment(GetPriceUSDollars(productIdentifier));
            }
        }

        /// <summary>
        /// Signals are set from outside; when unset the dispatch is skipped.
        /// </summary>
        private void HandleBroadcastStatusUpdate(ProductStatusUpdate status)
        {
            if (paymentServiceStatusChangedSignal != null)
            {
                paymentServiceStatusChangedSignal.Dispatch(status);
            }
        }

        private void HandleSetLifeCycleServiceMode(LifeCycleService.Mode mode)
        {
            if (_lifeCyleService != null)
            {
                _lifeCyleService.mode = mode;
            }
        }

        private void HandleBroadcastPurchaseResult(PurchaseResult result, string productId)
        {
            if (purchaseFinishedSignal != null)
            {
                purchaseFinishedSignal.Dispatch(result, productId);
            }
        }

        /// <summary>
        /// Returns null when the store has not initialized, or has no product with this id.
        /// </summary>
        private StoreProduct GetProductWithId(string productId)
        {
            if (_storeController == null || _storeController.Products == null)
            {
                return null;
            }

            return _storeController.Products.Find(p => p.productId == productId);
        }

        /// <summary>
        /// Forwards native log messages to the game log, mapping both Error and Exception to an
        /// error entry.
        /// </summary>
        public void OnLogNativeMessage(LogType type, string message)
        {
            switch (type)
            {
                case LogType.Error:
                case LogType.Exception:
                    Log.Error("NATIVE: " + message);
                    break;
                case LogType.Warning:
                    Log.Warning("NATIVE: " + message);
                    break;
                default:
                    Log.Info("NATIVE: " + message);
                    break;
            }
        }

        /// <summary>
        /// SHA-256 of the UTF-8 bytes, written as 64 uppercase hex characters.
        /// </summary>
        private string GetHashString(string inputString)
        {
            var sb = new StringBuilder();
            var hash = SHA256.Create();
            byte[] bytes = hash.ComputeHash(Encoding.UTF8.GetBytes(inputString));
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// A deferred purchase is broadcast as Deferred at once, without validation or
        /// confirmation.
        /// </summary>
        public void OnPurchaseDeferred(string productId)
        {
            TransactionComplete(PurchaseResult.Deferred, productId);
        }

        /// <summary>
        /// Game-side product description: id is the store product id, amount the quantity granted
        /// and priceUSDollars the USD price used for tracking.
        /// </summary>
        public class ProductInfo
        {
            public string id { get; set; }
            public int amount { get; set; }
            public float priceUSDollars { get; set; }
        }
    }
}
