// Stand-in for Unity IAP's IAPButton: a purchase the player starts is declined one frame later (billing stand-in).
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        private void Start()
        {
            var button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        /// <summary>
        /// Always fails one frame later with PaymentDeclined; Unity IAP's IAPButton sends the
        /// purchase to the store instead.
        /// </summary>
        public void PurchaseProduct()
        {
            StartCoroutine(DeclineNextFrame());
        }

        private IEnumerator DeclineNextFrame()
        {
            yield return null;
            Debug.Log($"[IAP] purchase of {productId} declined (billing stand-in)");
            onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
