using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ColorGarden
{
    /// <summary>
    /// Offers the VIP subscription, bought through the store's subscribe button; a completed
    /// subscription closes the popup.
    /// </summary>
    public class VipPopup : MonoBehaviour
    {
        [Inject] private IGameManager _gameManager;

        [SerializeField] private Button _closeButton;

        private void Awake()
        {
            _closeButton.onClick.AddListener(Close);
            _gameManager.VipPurchaseCompleted += Close;
        }

        private void OnDestroy()
        {
            _gameManager.VipPurchaseCompleted -= Close;
        }

        public void Show(string triggeredBy)
        {
            Debug.Log($"VIP popup shown: {triggeredBy}");
            gameObject.SetActive(true);
        }

        private void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
