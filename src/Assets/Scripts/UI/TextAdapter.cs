using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// One text surface for code that does not care which text component shows it.
    /// </summary>
    public class TextAdapter : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _text;

        public string text
        {
            set => _text.text = value;
        }

        public Color color
        {
            get => _text.color;
            set => _text.color = value;
        }
    }
}
