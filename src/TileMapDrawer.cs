/*
 * Stores a block container statically and passes all of its blocks and block keys to
 * TileRenderer's bake, together with the two grayscale materials TileManager supplies.
 */
using System.Linq;
using Assets.Game.ElroTec.LevelEditor2.Scripts;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using UnityEngine;

/// <summary>
/// Holds the block catalogue the tile images are drawn from.
/// </summary>
public static class TileMapDrawer
{
    private static BlocksMetaDataContainer _blockContainer;

    /// <summary>
    /// Must run before BakeBlockTextures, which reads the stored container.
    /// </summary>
    public static void SetBlockContainer(BlocksMetaDataContainer blockContainer)
    {
        _blockContainer = blockContainer;
    }

    public static void BakeBlockTextures(Material grayScaleMaterialOn, Material grayScaleMaterialOff)
    {
        TileRenderer.BakeBlockTextures(grayScaleMaterialOn, grayScaleMaterialOff,
            _blockContainer.GetAllBlocks().ToList(), _blockContainer._blocks.Keys);
    }
}
