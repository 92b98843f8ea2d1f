/*
 * Tutorial hooks to press a block button by Id and to list the tutorial block buttons.
 */
using System.Collections.Generic;
using Game.Scripts.UI.Game;

namespace ColorGarden.TileBuilder
{
    public interface IBlockSelectorTutorial
    {
        void PressBlockWithId(int blockId);
        List<IBlockButtonTutorial> GetTileButtons();
    }
}
