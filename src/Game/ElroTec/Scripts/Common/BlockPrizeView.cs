/*
 * UI widget that shows a block prize as an image plus a count label. Setting Count updates the
 * stored value and the label text together, and BindBlock copies the count from a BlockModel.
 */
using Assets.Scripts.UI;
using Game.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Game.ElroTec.Scripts.Common
{
    public class BlockPrizeView : MonoBehaviour
    {
        [SerializeField] private Image _tileImage;
        [SerializeField] private TextAdapter _countText;
        private int _count;

        /// <summary>
        /// Example: a Count of 3 shows as "X3".
        /// </summary>
        private const string CountFormat = "X{0}";

        public int Count
        {
            get => _count;
            set
            {
                _count = value;
                _countText.text = string.Format(CountFormat, _count);
            }
        }

        public Color ImageColor
        {
            get => _tileImage.color;
            set => _tileImage.color = value;
        }

        public Color CountColor
        {
            get => _countText.color;
            set => _countText.color = value;
        }

        public void BindBlock(BlockModel blockModel)
        {
            // Turns the label on before writing the count, so a label hidden earlier shows again.
            _countText.gameObject.SetActive(true);
            Count = blockModel.Count;
        }
    }
}
