/*
 * Serializable description of a block: its fixed Id, name, image resource paths, category, size
 * and VIP flag. Textures are loaded from Resources by index into ImageFileNames.
 */
using System.Collections.Generic;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Types;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Game.Scripts.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class BlockMetaData
    {
        [JsonProperty] public int Id { get; }

        [JsonProperty] public string Name;

        [JsonProperty] public List<string> ImageFileNames { get; }

        /// <summary>
        /// Returns the same list instance as ImageFileNames, not a copy.
        /// </summary>
        public List<string> ImageFileNamesJSON => ImageFileNames;

        [JsonProperty] public BlockCategoryType Category;

        [JsonProperty] public BlockSizeType Size;

        [JsonProperty] public bool IsVIP;

        /// <summary>
        /// Loads from Resources on every call, and throws when index is outside the list.
        /// </summary>
        public Texture2D GetTextureAt(int index) => Resources.Load<Texture2D>(ImageFileNames[index]);

        public BlockMetaData(int id)
        {
            ImageFileNames = new List<string>();
            Id = id;
        }

        /// <summary>
        /// One shared instance with Id 0; changing its fields changes them for every user of it.
        /// </summary>
        public static readonly BlockMetaData Empty = new BlockMetaData(0);
    }
}
