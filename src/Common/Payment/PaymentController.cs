// Billing stand-in: the game reaches the app stores (Unity IAP, Steam, PaymentWall) through PaymentController;
// no store is reached here. It offers no prices and every purchase comes back unpaid.
using System;
using System.Collections.Generic;
using Common.Unity.Utilities;

namespace Common.Payment
{
    /// <summary>What a store answers to a purchase.</summary>
    public enum PurchaseResult
    {
        OK,
        Failed,
    }

    /// <summary>A store's price of a product.</summary>
    public class ProductPriceInfo
    {
        public string ID;
        public string Price;
        public string Currency;
        public string AnalyticsCurrency;
    }

    /// <summary>
    /// No store is reached: prices come back as empty strings, and every purchase reports Failed.
    /// </summary>
    public class PaymentController : MonoBehaviourSingleton<PaymentController>
    {
        public event Action OnInitialized;

        public bool IsInitialized
        {
            // Always true, so callers never have to wait for OnInitialized.
            get { return true; }
        }

        public void GetProductInfo(string productId, Action<ProductPriceInfo> onDone)
        {
            onDone(new ProductPriceInfo { ID = productId, Price = string.Empty, Currency = string.Empty, AnalyticsCurrency = string.Empty });
        }

        public void GetProductsInfos(List<string> productIds, Action<Dictionary<string, ProductPriceInfo>> onDone)
        {
            var infos = new Dictionary<string, ProductPriceInfo>();
            // GetProductInfo answers synchronously, so infos is complete before onDone runs. A
            // duplicate id keeps a single entry.
            foreach (string id in productIds)
                GetProductInfo(id, info => infos[id] = info);
            onDone(infos);
        }

        public void Purchase(string productId, Action<PurchaseResult> onDone)
        {
            // The callback runs at once with Failed. No purchase ever succeeds.
            onDone(PurchaseResult.Failed);
        }
    }
}
