/*
 * Appearance element that shows a star-count text, fetching the TextMeshPro component from its
 * assigned object after the base Awake.
 */
using TMPro;
using UnityEngine;

namespace Game.Scripts.UI
{
    public class UIAllStars : UIAppearance
    {
        [SerializeField] private GameObject _textGO;
        private TextMeshProUGUI _text;

        protected override void Awake( )
        {
            base.Awake();
            _text = _textGO.GetComponent<TextMeshProUGUI>();
        }
        
        public void SetAllStarsText(string count)
        {
            // Does nothing when no TextMeshPro component was found.
            if (_text != null)
            {
                _text.text = count;
            }
        }
    }
}
