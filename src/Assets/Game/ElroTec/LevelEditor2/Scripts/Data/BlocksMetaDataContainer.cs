/*
 * Keeps block metadata in a dictionary keyed by block Id, and issues new Ids, adds and removes
 * entries, and answers lookups. Use CreateNew to build a container in code, since only it fills
 * _blocks; the parameterless constructor is left for JSON deserialization. New metadata gets its
 * Id from CreateNewBlockMetaData, but it enters the dictionary only when AddBlock is called. The
 * lookups that return arrays give null when the container is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.Data;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Types;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Game.ElroTec.LevelEditor2.Scripts.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class BlocksMetaDataContainer
    {
        [JsonProperty] public Dictionary<int, BlockMetaData> _blocks;
        /// <summary>
        /// Not serialized, so after loading it starts null and is rebuilt from the largest key on
        /// the first GenerateId call.
        /// </summary>
        private int? _lastUsedId;

        [JsonConstructor]
        public BlocksMetaDataContainer()
        {
        }

        /// <summary>
        /// Seeds the counter from the highest existing key once, then increments it on every call.
        /// Example: with keys {3, 7}, the first call returns 8 and the next returns 9; with an
        /// empty container it returns 1. Because the counter is cached, a removed Id is not handed
        /// out again by the same object.
        /// </summary>
        private int GenerateId()
        {
            //if it's first call on this object, and we don't know last ID
            if (!_lastUsedId.HasValue)
            {
                //if there's any other tiles, get last ID
                if (_blocks.Count > 0)
                {
                    var max = _blocks.Keys.Max(key => key);

                    _lastUsedId = max;
                }
                else
                {
                    _lastUsedId = 0;
                }
            }

            _lastUsedId += 1;

            return _lastUsedId.Value;
        }

        public BlockMetaData CreateNewBlockMetaData() => new BlockMetaData(GenerateId());

        public void AddBlock(BlockMetaData block)
        {
            // On a duplicate Id the existing entry is kept and only an error is logged.
            if (_blocks.ContainsKey(block.Id))
            {
                Debug.LogError($"Attempted to add new tile with ID {block.Id}, but such tile ID already exists in container!");
                return;
            }

            _blocks.Add(block.Id, block);
        }

        public void RemoveBlock(int tileId)
        {
            if (!_blocks.Remove(tileId))
                Debug.LogError($"Attempted to delete tile ID {tileId}, which doesn't exist in tile metadata container!");
        }

        public static BlocksMetaDataContainer CreateNew()
        {
            return new BlocksMetaDataContainer { _blocks = new Dictionary<int, BlockMetaData>() };
        }

        public BlockMetaData GetBlockById(int id)
        {
            // Returns null when the Id is absent, because TryGetValue leaves the out value at its
            // default.
            _blocks.TryGetValue(id, out var block);
            return block;
        }

        public BlockMetaData[] GetAllBlocksByName(string search)
        {
            // Null when the container is empty, but an empty array when entries exist and none
            // match.
            if (_blocks.Count == 0)
                return null;

            // string.Contains here is an ordinal, case-sensitive substring match. Results are
            // sorted by Id, unlike the category and all-blocks lookups, which follow dictionary
            // order.
            return _blocks.Values.Where(data => data.Name.Contains(search)).OrderBy(data => data.Id).ToArray();
        }

        public BlockMetaData[] GetAllBlocksByCategory(BlockCategoryType type)
        {
            if (_blocks.Count == 0)
                return null;

            return _blocks.Values.Where(data => data.Category == type).ToArray();
        }

        public BlockMetaData[] GetAllBlocks()
        {
            if (_blocks.Count == 0)
                return null;

            return _blocks.Values.ToArray();
        }

        public bool IsTileNameInUse(string name, BlockMetaData blockToIgnore)
        {
            // Passing the block that is being renamed as blockToIgnore stops it from clashing with
            // its own current name; pass null to check against every entry.
            return _blocks.Values.Any(data => data.Name == name && (blockToIgnore == null || data.Id != blockToIgnore.Id));
        }
    }
}
