/*
 * Turns the open tile's undrawn blocks into one button per block id and tracks which id the player
 * has picked. ShowButtons clears the old buttons before it builds new ones. SelectedBlockId is
 * kept across rebuilds, and every button's highlight is set from it. UpdateButtons removes the
 * buttons for kinds that are done and refreshes the counts on the rest.
 */
using System.Collections.Generic;
using System.Linq;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.UI.Game;
using UnityEngine;

namespace ColorGarden.TileBuilder
{
    /// <summary>
    /// One button per block kind still to draw in the open tile, lowest block id first; the
    /// pressed kind is the one the player draws.
    /// </summary>
    public class BlockSelector : MonoBehaviour, IBlockSelectorTutorial
    {
        [SerializeField] private BlockButton _buttonPrefab;
        [SerializeField] private Transform _buttonsContainer;

        private readonly List<BlockButton> _buttons = new List<BlockButton>();

        public int SelectedBlockId { get; private set; }

        public void ShowButtons(IEnumerable<TileBlockView> blocks)
        {
            ClearButtons();
            // Drawn blocks are filtered out before grouping, so a fully drawn kind gets no button;
            // undrawn ids 3, 1, 3 give buttons for 1, then 3.
            foreach (var kind in blocks.Where(block => !block.IsDrawn).GroupBy(block => block.Id).OrderBy(kind => kind.Key))
            {
                var button = Instantiate(_buttonPrefab, _buttonsContainer);
                var blockId = kind.Key;
                button.name = $"BlockButton_{blockId}";
                button.Bind(blockId, kind.ToList());
                // An earlier selection stays highlighted if its kind still has a button;
                // SelectedBlockId starts at 0.
                button.IsSelected = blockId == SelectedBlockId;
                // blockId is a new local on each pass, so each handler presses its own id.
                button.Clicked += () => PressBlockWithId(blockId);
                _buttons.Add(button);
            }
        }

        /// <summary>
        /// A drawn block updates its kind's count; a kind with nothing left loses its button.
        /// </summary>
        public void UpdateButtons()
        {
            // The completed buttons are copied first, because removing from _buttons while
            // enumerating it would throw.
            foreach (var button in _buttons.Where(button => button.IsCompleted).ToList())
            {
                _buttons.Remove(button);
                Destroy(button.gameObject);
            }

            foreach (var button in _buttons)
            {
                button.UpdateLeftCount();
            }
        }

        public void ClearButtons()
        {
            foreach (var button in _buttons)
            {
                Destroy(button.gameObject);
            }

            _buttons.Clear();
        }

        public void PressBlockWithId(int blockId)
        {
            // An id with no button is still stored, and then every button shows as unselected.
            SelectedBlockId = blockId;
            foreach (var button in _buttons)
            {
                button.IsSelected = button.BlockId == blockId;
            }
        }

        public List<IBlockButtonTutorial> GetTileButtons()
        {
            return _buttons.Cast<IBlockButtonTutorial>().ToList();
        }
    }
}
