/*
 * Game model contract covering game data, player progress and its saving, the current level state,
 * and per-tile and per-world persistence, along with the last unlocked map. Tile state can be
 * looked up by a Vector2Int or by separate x and z coordinates. SetCurrentLevelState takes a level
 * placement and returns the TileState it set.
 */
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using ColorGarden;
using Core.HyperEngine.Scripts.Engine;
using Game.ElroTec.Scripts.Data;
using UnityEngine;

namespace Game.Scripts.Model
{
    public interface IGameModel
    {
        GameData GameData { get; }
        PlayerProgressData UserProgression { get; }
        TileState CurrentLevelState { get; }
        void SetUserData(PlayerProgressData _loadedData);
        void SaveUserData();
        TileState SetCurrentLevelState(Vector2Int levelPlacement);
        void InitializeWorldsPersistence();
        TileState GetTileState(string mapId, Vector2Int coords);
        /// <summary>
        /// Coordinate overload taking x and z as separate ints.
        /// </summary>
        TileState GetTileState(string mapId, int xCoord, int zCoord);
        void SaveTile(TileState tileState);
        void SaveWorldState(WorldState worldState);
        bool IsTileBoughByEnergy(Vector2Int levelPlacement);
        MapData LastUnlockedMapData { get; }
    }
}
