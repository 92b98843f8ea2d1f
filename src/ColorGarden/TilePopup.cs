/*
 * Remembers the tile coordinates given to Show and opens the popup. Spend hides the popup and then
 * asks the top panel to acquire access to the remembered tile, passing true. Close only hides it.
 */
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ColorGarden
{
    /// <summary>
    /// Asks the player to spend energy to open a tile.
    /// </summary>
    public class TilePopup : MonoBehaviour
    {
        [Inject] private ITopPanelView _topPanelView;

        [SerializeField] private Button _spendButton;
        [SerializeField] private Button _closeButton;

        private Vector2Int _coords;

        private void Awake()
        {
            _spendButton.onClick.AddListener(OnSpendClicked);
            _closeButton.onClick.AddListener(Close);
        }

        public void Show(Vector2Int coords)
        {
            _coords = coords;
            gameObject.SetActive(true);
        }

        private void OnSpendClicked()
        {
            // The popup is hidden before the request, so it stays closed whatever the access
            // attempt does.
            Close();
            _topPanelView.AttemptAcquireTileAccess(_coords, true);
        }

        private void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
