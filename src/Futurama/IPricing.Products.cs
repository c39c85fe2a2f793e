/*
 * Pricing contract for products: product lists and payment infos, lookups by product type, package
 * index or currency product id, and the starter and daily packs.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public partial interface IPricing : IUpdateable
    {
        IList<Product> products { get; }
        List<PaymentService.ProductInfo> productInfos { get; }
        List<Product> GetProductsOfType(Product.Type type);
        PostGamePackage GetPostGamePackage(int index);
        Product GetCurrencyPackage(string productId);
        PostGamePackage GetExtraHealthPackage(int index);

        StarterPackConfig starterPack { get; }
        DailyBucksPackConfig dailyBucksPack { get;}
    }
}
