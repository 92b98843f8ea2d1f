using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace ColorGarden
{
    /// <summary>
    /// Saved progress of one tile of a map: how it was bought, the blocks drawn and the stars earned.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TileState
    {
        private const int HarvestedCoinsPerStar = 1440;

        [JsonProperty] public string MapId;
        [JsonProperty] public int X;
        [JsonProperty] public int Z;
        [JsonProperty] public bool IsBoughtByEnergy { get; set; }
        [JsonProperty] public int EarnedStars { get; set; }
        /// <summary>
        /// How many height layers, counted from the ground, are completely drawn.
        /// </summary>
        [JsonProperty] public int CompletedHight { get; set; }
        [JsonProperty] private List<Coords3D> _blocksAlreadyDrawn = new List<Coords3D>();

        public IEnumerable<Coords3D> BlocksAlreadyDrawn => _blocksAlreadyDrawn;

        /// <summary>
        /// Coins the tile's stars harvest in one harvesting period.
        /// </summary>
        public int StarsHarvestingAmount => EarnedStars * HarvestedCoinsPerStar;

        public bool ContainsBlock(Vector3Int coord)
        {
            return _blocksAlreadyDrawn.Any(block => block.x == coord.x && block.y == coord.y && block.z == coord.z);
        }

        public void AddBlock(Vector3Int coord)
        {
            _blocksAlreadyDrawn.Add(new Coords3D { x = coord.x, y = coord.y, z = coord.z });
        }

        public bool AllLevelsCompleted(int height)
        {
            return CompletedHight >= height;
        }
    }
}
