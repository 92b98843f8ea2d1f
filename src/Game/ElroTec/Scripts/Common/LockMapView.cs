/*
 * Lock overlay for a map that shows the star count needed to open it and toggles its own
 * GameObject through SetActive.
 */
using TMPro;
using UnityEngine;

namespace Game.ElroTec.Scripts.Common
{
    public class LockMapView : MonoBehaviour, IView
    {
        public readonly string StarsAmountFormat = "{0}";

        [SerializeField]
        private TextMeshProUGUI _starsAmount;

        public void SetStarsAmount(int availableStars, int requiredStars)
        {
            // With the "{0}" format the label is just the number, so requiredStars 12 shows "12".
            _starsAmount.text = string.Format(StarsAmountFormat, requiredStars);
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
