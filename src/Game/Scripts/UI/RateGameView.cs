/*
 * Shows the rate-us popup on request, sends the player to the configured store page from the rate
 * button, and raises an event when it opens, when the rate button is used and when it closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    public class RateGameView : MonoBehaviour, IRateGameView
    {
        [SerializeField] private Button _rateButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private string _storePageURL;

        public event Action PopupOpened;
        public event Action PopupClosed;
        public event Action ButtonClicked;

        private void Awake()
        {
            _rateButton.onClick.AddListener(OnRateClicked);
            _closeButton.onClick.AddListener(Close);
        }

        /// <summary>
        /// Without force the popup shows only while the rate-us rule asks for it, and only once.
        /// </summary>
        public void TriggerRating(bool force)
        {
            if (!force && !GameManager.instance.NeedToShowRateUsPopup())
            {
                return;
            }

            // The status is saved before the popup appears, and a forced show saves it too.
            GameManager.instance.SaveRateUsStatus();
            gameObject.SetActive(true);
            PopupOpened?.Invoke();
        }

        private void OnRateClicked()
        {
            // A rate click raises ButtonClicked, opens the store page and then closes, so
            // PopupClosed follows it.
            ButtonClicked?.Invoke();
            Application.OpenURL(_storePageURL);
            Close();
        }

        private void Close()
        {
            gameObject.SetActive(false);
            PopupClosed?.Invoke();
        }
    }
}
