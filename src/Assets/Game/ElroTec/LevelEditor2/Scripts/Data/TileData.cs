/*
 * Serializable 3D grid of block placements that makes up one tile. Cells are indexed [x, y, z],
 * where y runs over Height and z over Depth. GenerateNewTile creates every cell, puts a default
 * block Id on the bottom layer and 0 on every layer above it. The get and set helpers read and
 * write a cell's Id directly.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Game.ElroTec.LevelEditor2.Scripts.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TileData
    {
        [JsonProperty] public BlockPlacementData[,,] _blocks;

        [JsonProperty] public int Width { get; private set; }

        [JsonProperty] public int Depth { get; private set; }

        [JsonProperty] public int Height { get; private set; }

        /// <summary>
        /// Not assigned in GenerateNewTile, so new tiles have false here and only a loaded tile can
        /// carry true.
        /// </summary>
        [JsonProperty] public bool IsVIP { get; private set; }
        
        /// <summary>
        /// Has no JsonProperty, so it is never saved and always comes back null after loading.
        /// </summary>
        public Vector3Int? SelectionBlock;

        [JsonConstructor]
        private TileData()
        {
        }

        public int GetBlockId(Vector3Int coordinate) => GetBlockId(coordinate.x, coordinate.y, coordinate.z);
        
        public int GetBlockId(int x, int y, int z) => _blocks[x, y, z].Id;

        public BlockPlacementData GetBlock(int x, int y, int z)=>_blocks[x, y, z];
        
        public void SetBlockId(int id, Vector3Int coordinate) => SetBlockId(id, coordinate.x, coordinate.y, coordinate.z);
        
        public void SetBlockId(int id, int x, int y, int z) => _blocks[x, y, z].Id = id;

        public static TileData GenerateNewTile(int width, int depth, int height, int defaultBlock = 1)
        {
            TileData data = new TileData
            {
                Depth = depth,
                Height = height,
                Width = width,
                _blocks = new BlockPlacementData[width, height, depth]
            };

            // Every cell must get an object first, because SetBlockId writes into an existing
            // instance and would hit null otherwise.
            for (int i = 0; i < data._blocks.GetLength(0); i++)
                for (int j = 0; j < data._blocks.GetLength(1); j++)
                    for (int k = 0; k < data._blocks.GetLength(2); k++)
                        data._blocks[i, j, k] = new BlockPlacementData();

            // Only the y == 0 layer gets defaultBlock. Example: width 2, depth 2, height 3 gives
            // 12 cells, 4 holding the default and 8 holding 0.
            for (int x = 0; x < width; x++)
                for (int z = 0; z < depth; z++)
                    for (int y = 0; y < height; y++)
                        data.SetBlockId(y == 0 ? defaultBlock : 0, x, y, z);

            return data;
        }
    }
}
