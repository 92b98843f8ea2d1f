/*
 * Counts how many of each named block a serialized map holds, both for the whole map and for each
 * tile, and logs the result as JSON; it runs from an editor context-menu command. Do deserializes
 * the map text and prepares one three-layer array for the map totals and one for each tile. It
 * then walks every block of every tile, resolves each id through the block library, and increments
 * that name's count in both places. Nothing is saved: the output exists only in the log.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using Game.ElroTec.Scripts.EtoE2Migration;
using JellyTools.Utils;
using UnityEngine;

namespace ColorGarden.JsonBuilder
{
    public class JsonBlocksBuilder : MonoBehaviour
    {
        public TextAsset _mapToBuild;
        public BlocksLib _blocksLib;

        [ContextMenu("Build Json")]
        public void Do()
        {
            var mapData = JsonUtil.Deserialize<MapData>(_mapToBuild.text);
            JsonOutput output = new JsonOutput();
            // Map-wide totals, one entry per layer. The block loop indexes this array by the
            // block's second dimension, so that dimension must stay below three.
            output.AllBlocksForMap1 = new BlocksInMap[3]
            {
                new BlocksInMap{Layer = 1},
                new BlocksInMap{Layer = 2}, 
                new BlocksInMap{Layer = 3}, 
            };

            output.AllLevelsBlocks = new List<BlocksInMap[]>();
            
            // One slot per tile, so slots can be assigned by index instead of appended.
            var tileCount = mapData._tiles.GetLength(0) * mapData._tiles.GetLength(1);
            for (int i = 0; i < tileCount; i++)
            {
                output.AllLevelsBlocks.Add(new BlocksInMap[3]
                {
                    new BlocksInMap{Layer = 1},
                    new BlocksInMap{Layer = 2}, 
                    new BlocksInMap{Layer = 3}, 
                });
            }
            Debug.Log(output.AllLevelsBlocks.Count);
            
            for (int x = 0; x < mapData._tiles.GetLength(0); x++)
            {
                for (int y = 0; y < mapData._tiles.GetLength(1); y++)
                {
                    // Flattens the tile grid row by row with Depth as the stride; for example x =
                    // 2, y = 1 with Depth 4 gives slot 9.
                    var curIndex = (x * mapData.Depth) + y;
                    
                    Debug.Log(curIndex);
                    // Replaces the slot's placeholder with a fresh layer array, so this tile's
                    // counts start from zero.
                    output.AllLevelsBlocks[curIndex] = new BlocksInMap[3]
                    {
                        new BlocksInMap{Layer = 1},
                        new BlocksInMap{Layer = 2}, 
                        new BlocksInMap{Layer = 3}, 
                    };
                    var tileBlocks = output.AllLevelsBlocks[curIndex];
                    
                    var cells = mapData._tiles[x, y];
                    for (int l = 0; l < cells._blocks.GetLength(0); l++)
                    {
                        for (int w = 0; w < cells._blocks.GetLength(1); w++)
                        {
                            for (int h = 0; h < cells._blocks.GetLength(2); h++)
                            {
                                var blockId = cells._blocks[l, w, h].Id;
                                // Linear search for each block; ids missing from the library are
                                // skipped and counted nowhere.
                                var b = _blocksLib.BlockList.FirstOrDefault(blockData => blockData.Id == blockId);
                                if (b != null)
                                {
                                    // The w index picks the layer: w = 0 counts into Layer 1 and w
                                    // = 1 into Layer 2.
                                    var bInMap = output.AllBlocksForMap1[w].Blocks;
                                    var bOut = tileBlocks[w].Blocks;
                                    
                                    // A name is added at zero the first time it is seen and then
                                    // incremented, so each count equals the number of matching
                                    // blocks.
                                    if (!bInMap.ContainsKey(b.Name))
                                    {
                                        bInMap.Add(b.Name, 0);
                                    }

                                    bInMap[b.Name]++;

                                     if (!bOut.ContainsKey(b.Name))
                                    {
                                        bOut.Add(b.Name, 0);
                                    }

                                    bOut[b.Name]++;
                                }
                            }
                        }
                    }
                }    
            }

            Debug.Log(JsonUtil.Serialize(output));
        }
    }
}
