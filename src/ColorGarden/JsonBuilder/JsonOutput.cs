/*
 * Holds the block-count result: per-layer name-to-count maps for the whole map and for each tile,
 * ready to serialize.
 */
using System.Collections.Generic;

namespace ColorGarden.JsonBuilder
{
    public class JsonOutput
    {
        public BlocksInMap[] AllBlocksForMap1;
        public List<BlocksInMap[]> AllLevelsBlocks;
    }

    public class BlocksInMap
    {
        public int Layer;
        public Dictionary<string, int> Blocks = new Dictionary<string, int>();
    }
}
