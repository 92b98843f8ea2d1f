/*
 * Serializable store of world states keyed by map id; JsonProperty makes Json.NET write the
 * private dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Core.HyperEngine.Scripts.Engine
{
    [JsonObject]
    public class WorldsPersistence
    {
        [JsonProperty] private Dictionary<string, WorldState> _worldStates = new Dictionary<string, WorldState>();

        public void AddWorld(WorldState world)
        {
            // Indexer assignment replaces a world already stored under the same MapId instead of
            // throwing.
            _worldStates[world.MapId] = world;
        }

        public void ClearWorlds()
        {
            _worldStates.Clear();
        }

        public bool ContainsWorld(string mapId)
        {
            return _worldStates.ContainsKey(mapId);
        }

        public WorldState GetWorldState(string mapId)
        {
            // An unknown map id gives null, because TryGetValue leaves the out value at its
            // default.
            _worldStates.TryGetValue(mapId, out var state);
            return state;
        }

        public List<WorldState> GetAllWorldStates()
        {
            // Returns a new list, so changes to it do not alter the store.
            return _worldStates.Values.ToList();
        }
    }
}
