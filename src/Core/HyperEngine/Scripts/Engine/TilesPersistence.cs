using System.Collections.Generic;
using ColorGarden;
using Newtonsoft.Json;

namespace Core.HyperEngine.Scripts.Engine
{
    [JsonObject]
    public class TilesPersistence
    {
        [JsonProperty] private Dictionary<string, TileState> _tileStates = new Dictionary<string, TileState>();

        public IEnumerable<TileState> TileEnumerable => _tileStates.Values;

        /// <summary>
        /// Keyed by map and placement, so adding a tile that is already stored replaces it.
        /// </summary>
        public void AddTile(TileState tileState)
        {
            _tileStates[GetKey(tileState.MapId, tileState.X, tileState.Z)] = tileState;
        }

        /// <summary>
        /// Returns null for a tile never stored.
        /// </summary>
        public TileState GetTile(string mapId, int x, int z)
        {
            _tileStates.TryGetValue(GetKey(mapId, x, z), out var tileState);
            return tileState;
        }

        private static string GetKey(string mapId, int x, int z) => $"{mapId}_{x}_{z}";
    }
}
