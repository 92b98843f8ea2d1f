/*
 * Asset that holds the block metadata list; a context-menu command rebuilds the list from a JSON
 * text asset in which blocks are keyed in a dictionary.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.Data;
using JellyTools.Utils;
using UnityEngine;

namespace Game.ElroTec.Scripts.EtoE2Migration
{
    [CreateAssetMenu]
    public class BlocksLib : ScriptableObject
    {
        [SerializeField] 
        public List<BlockMetaData> BlockList;
        
        public TextAsset FromJson;
        
        public class FromJsonTransition
        {
            public Dictionary<string, BlockMetaData> _blocks;
        }

        [ContextMenu("Deserialize")]
        public void DeserializeFromJson()
        {
            // Replaces the list, so earlier entries are lost. Keys are dropped, and only the
            // values are kept, in dictionary enumeration order.
            BlockList = new List<BlockMetaData>();
            var fromJsonTransition = JsonUtil.Deserialize<FromJsonTransition>(FromJson.text);
            foreach (var block in fromJsonTransition._blocks)
            {
                BlockList.Add(block.Value);
            }
        }
    }

}
