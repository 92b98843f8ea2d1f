/*
 * Store entry view whose amount label shows the given text; the price label is only serialized
 * here.
 */
using TMPro;
using UnityEngine;

namespace ColorGarden
{
    public class PurchaseStoreItem : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _amountLabel;
        [SerializeField]
        private TextMeshProUGUI _priceLabel;

        public void SetAmount(string amountText)
        {
            _amountLabel.text = amountText;
        }
    }
}
