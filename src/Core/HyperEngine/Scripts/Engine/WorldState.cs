/*
 * Serializable state of one map: its id, name, unlock flag and required stars.
 */
using Newtonsoft.Json;

namespace Core.HyperEngine.Scripts.Engine
{
    [JsonObject]
    public class WorldState
    {
        public string MapId;
        public string MapName;
        public bool IsMapUnlocked;
        public int RequiredStars;
    }
}
