/*
 * Store purchase contract: status and finished-purchase signals are injected, product info is
 * requested for a list, Buy and RetryToBuy start purchases, and prices, including an original
 * price for a given discount, are read by id.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IPaymentService
    {
        PaymentServiceStatusChangedSignal paymentServiceStatusChangedSignal { set; }
        PurchaseFinishedSignal purchaseFinishedSignal { set; }
        bool paymentsDisabled { get; }
        bool hasProductDetails { get; }
        void RequestProductInfo(List<PaymentService.ProductInfo> products);
        void Buy(string id);
        void RetryToBuy();
        string GetPrice(string id);
        string GetOriginalPrice(string id, int discount);
    }
}
