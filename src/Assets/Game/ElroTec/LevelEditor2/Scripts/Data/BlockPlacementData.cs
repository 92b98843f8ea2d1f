/*
 * Plain JSON record for one placed block: an Id, an X and Y offset, and an optional Variation,
 * with fixed free-block width and height constants.
 */
using Newtonsoft.Json;

namespace Assets.Game.ElroTec.LevelEditor2.Scripts.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class BlockPlacementData
    {
        public const float FreeBlockWidth = 256f;

        public const float FreeBlockHeight = 296f;
        
       [JsonProperty] public int Id;
       [JsonProperty] public float XOffset;
       [JsonProperty] public float YOffset;
       [JsonProperty] public int? Variation;
    }
}
