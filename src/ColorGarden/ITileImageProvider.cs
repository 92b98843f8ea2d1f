/*
 * Supplies a RenderTexture for the tile at given coordinates of a map Id.
 */
using UnityEngine;

namespace ColorGarden
{
    public interface ITileImageProvider
    {
        RenderTexture GetTileImage(string mapId, Vector2Int coords);
    }
}
