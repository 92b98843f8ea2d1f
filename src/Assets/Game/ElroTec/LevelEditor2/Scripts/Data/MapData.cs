/*
 * Serializable map made of a Width by Depth grid of TileData, where each tile is itself a grid of
 * blocks measuring TileBlockWidth by TileBlockHeight by TileBlockDepth. GenerateNewMap builds the
 * grid and fills every cell through TileData.GenerateNewTile. The block-coordinate helpers convert
 * between whole-map block positions and tile indices.
 */
using System.Collections.Generic;
using ColorGarden;
using Newtonsoft.Json;

namespace Assets.Game.ElroTec.LevelEditor2.Scripts.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MapData
    {
        /// <summary>
        /// Indexed [x, y], where the second index runs over Depth and not over TileBlockHeight.
        /// </summary>
        [JsonProperty] public TileData[,] _tiles;

        [JsonProperty] public string Name { get; private set; }

        [JsonProperty] public int Width { get; private set; }

        [JsonProperty] public int Depth { get; private set; }

        [JsonProperty] public int TileBlockWidth { get; private set; }

        [JsonProperty] public int TileBlockDepth { get; private set; }

        [JsonProperty] public int TileBlockHeight { get; private set; }

        [JsonProperty] public int RequiredStarsAmount { get; private set; }

        [JsonProperty] public List<ProductPair> ProductPrices { get; private set; } = new List<ProductPair>();
        
        /// <summary>
        /// Map size in blocks along X. Example: 5 tiles of 4 blocks each give 20.
        /// </summary>
        public int TotalBlockWidth => Width * TileBlockWidth;

        public int TotalBlockDepth => Depth * TileBlockDepth;

        [JsonConstructor]
        private MapData()
        {
        }

        public TileData GetTile(int x, int y) => _tiles[x, y];

        public static MapData GenerateNewMap(string name, int width, int height, int tileWidth, int tileDepth, int tileHeight, int defaultTile = 1)
        {
            // The height argument becomes Depth, so the grid's second axis is the map's depth.
            MapData newMap = new MapData
            {
                Name = name,
                Depth = height,
                Width = width,
                TileBlockWidth = tileWidth,
                TileBlockHeight = tileHeight,
                TileBlockDepth = tileDepth,
                _tiles = new TileData[width, height]
            };

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    newMap._tiles[x, y] = TileData.GenerateNewTile(tileWidth, tileDepth, tileHeight, defaultTile);
                }
            }

            return newMap;
        }
        
        public TileData GetTileByBlockCoordinate(int blockCoordinateX, int blockCoordinateY)
        {
            // Integer division picks the tile that contains the block. Example: with
            // TileBlockWidth 4, block X 9 gives tile 9/4 = 2.
            return GetTile(blockCoordinateX /TileBlockWidth,blockCoordinateY /TileBlockDepth);
        }
    }
}
