/*
 * Holds the block views of its kind, set in Bind, and takes both its count label and its
 * completion from their drawn flags. Selection is just the highlight object's active state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.ElroTec.Scripts.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Game
{
    /// <summary>
    /// Selector button of one block kind, showing how many of its blocks are left to draw.
    /// </summary>
    public class BlockButton : MonoBehaviour, IBlockButtonTutorial
    {
        [SerializeField] private Button _button;
        [SerializeField] private TextMeshProUGUI _leftCountLabel;
        [SerializeField] private GameObject _selection;

        private List<TileBlockView> _blocks;

        public event Action Clicked;

        public int BlockId { get; private set; }
        /// <summary>
        /// Needs Bind first, since the list is only set there. An empty block list counts as
        /// completed.
        /// </summary>
        public bool IsCompleted => _blocks.All(block => block.IsDrawn);
        public bool IsActiveAndEnabled => isActiveAndEnabled;

        public bool IsSelected
        {
            get => _selection.activeSelf;
            set => _selection.SetActive(value);
        }

        public RectTransform RectTransform => (RectTransform) transform;

        private void Awake()
        {
            // The event is read at click time, so handlers added after Awake are still called.
            _button.onClick.AddListener(() => Clicked?.Invoke());
        }

        public void Bind(int blockId, List<TileBlockView> blocks)
        {
            BlockId = blockId;
            _blocks = blocks;
            IsSelected = false;
            UpdateLeftCount();
        }

        /// <summary>
        /// Not refreshed on its own: call it again after a block of this kind changes its drawn
        /// state. Two undrawn blocks out of five show "2".
        /// </summary>
        public void UpdateLeftCount()
        {
            _leftCountLabel.text = _blocks.Count(block => !block.IsDrawn).ToString();
        }
    }
}
