/*
 * Shows a star count as a plain integer in a text label.
 */
using TMPro;
using UnityEngine;

namespace Game.Scripts.UI.GameTopPanel
{
    public class StarsView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _starsText;

        public void SetStars(int amount)
        {
            _starsText.text = amount.ToString();
        }
    }
}
