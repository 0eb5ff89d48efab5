// Stand-in for the in-app billing plugin (Plugin.InAppBilling), a billing service that can't be had
// here. Every purchase answers unpaid; only a test's own call of AnswerPaid makes it answer paid.
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
    }

    public class InAppBillingImplementation
    {
        /// <summary>For tests only: true makes every later purchase answer paid.</summary>
        public bool AnswerPaid { get; set; }

        /// <summary>The paid purchase, or null when the purchase was not paid.</summary>
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
        {
            if (!AnswerPaid)
            {
                return Task.FromResult<InAppBillingPurchase>(null);
            }
            return Task.FromResult(new InAppBillingPurchase { ProductId = productId });
        }
    }

    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }
}
