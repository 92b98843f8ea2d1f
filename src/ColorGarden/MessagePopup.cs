/*
 * Shows a text message and hides itself when its close button is pressed. The close listener is
 * added in Awake, which runs the first time the popup is active, for example when Show activates
 * it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ColorGarden
{
    /// <summary>
    /// A message with a close button.
    /// </summary>
    public class MessagePopup : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _message;
        [SerializeField] private Button _closeButton;

        private void Awake()
        {
            _closeButton.onClick.AddListener(() => gameObject.SetActive(false));
        }

        public void Show(string message)
        {
            _message.text = message;
            gameObject.SetActive(true);
        }
    }
}
