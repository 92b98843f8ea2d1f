using System.Collections.Generic;
using Assets.Game.ElroTec.Scripts.Data;
using JellyTools.Utils;
using UnityEngine;

namespace Game.ElroTec.Scripts.EtoE2Migration
{
    [CreateAssetMenu]
    public class BlocksLib : ScriptableObject
    {
        [SerializeField] 
        public List<BlockData> BlockList;
        
        public TextAsset FromJson;
        
        public class FromJsonTransition
        {
            public Dictionary<string, BlockData> _blocks;
        }

        [ContextMenu("Deserialize")]
        public void DeserializeFromJson()
        {
            BlockList = new List<BlockData>();
            var fromJsonTransition = JsonUtil.Deserialize<FromJsonTransition>(FromJson.text);
            foreach (var block in fromJsonTransition._blocks)
            {
                var b = block.Value;
                BlockList.Add(b);
            }
        }
    }

}
