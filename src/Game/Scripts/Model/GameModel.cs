using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using Assets.Scripts;
using ColorGarden;
using Core.HyperEngine.Scripts.Engine;
using Game.ElroTec.Scripts.Data;
using JellyTools.Utils;
using UnityEngine;

namespace Game.Scripts.Model
{
    /// <summary>
    /// The world list, the current world's map and the saved state of worlds and tiles. Maps are read
    /// from GameLogic.WorldsAccess the first time they are asked for.
    /// </summary>
    public class GameModel : IGameModel
    {
        public event Action<MapDescription> OnMapDataIsLoaded;

        private readonly Dictionary<string, MapData> _mapsData = new Dictionary<string, MapData>();
        private int _currentWorldIndex;

        public GameData GameData { get; private set; }
        public PlayerProgressData UserProgression { get; private set; }
        public TileState CurrentLevelState { get; private set; }
        public MapDescription CurrentMapDescription => GameData.maps[_currentWorldIndex];
        public MapData CurrentMapData => GetMapData(CurrentMapDescription.id);

        public MapData LastUnlockedMapData =>
            GetMapData(GameData.maps.Last(map => GetWorldState(map).IsMapUnlocked).id);

        public void Init(TextAsset gameData)
        {
            GameData = JsonUtil.Deserialize<GameData>(gameData.text);
        }

        /// <summary>
        /// Loads the world played last, or the first one when none was played or it is gone.
        /// </summary>
        public void LoadLastPlayedWorld()
        {
            LoadWorld(Mathf.Max(0, GameData.maps.FindIndex(map => map.id == UserProgression.LastMapPlayed)));
        }

        /// <summary>
        /// Stays on the first world when there is none before it.
        /// </summary>
        public void LoadPrevWorld()
        {
            if (_currentWorldIndex > 0)
            {
                LoadWorld(_currentWorldIndex - 1);
            }
        }

        /// <summary>
        /// Stays on the last world when there is none after it.
        /// </summary>
        public void LoadNextWorld()
        {
            if (_currentWorldIndex < GameData.maps.Count - 1)
            {
                LoadWorld(_currentWorldIndex + 1);
            }
        }

        private void LoadWorld(int worldIndex)
        {
            _currentWorldIndex = worldIndex;
            OnMapDataIsLoaded?.Invoke(CurrentMapDescription);
        }

        private MapData GetMapData(string mapId)
        {
            if (!_mapsData.TryGetValue(mapId, out var mapData))
            {
                var worldAccess = MonoSingleton<GameLogic>.instance.WorldsAccess.First(world => world.Id == mapId);
                mapData = JsonUtil.Deserialize<MapData>(worldAccess.JsonAsset.text);
                _mapsData.Add(mapId, mapData);
            }

            return mapData;
        }

        public TileData GetCurrentTileData(Vector2Int coords)
        {
            return CurrentMapData.GetTile(coords.x, coords.y);
        }

        public void SetUserData(PlayerProgressData _loadedData)
        {
            UserProgression = _loadedData;
        }

        public void SaveUserData()
        {
            PlayerProgression.SavePlayerProgress();
        }

        public TileState SetCurrentLevelState(Vector2Int levelPlacement)
        {
            CurrentLevelState = GetTileState(CurrentMapDescription.id, levelPlacement);
            return CurrentLevelState;
        }

        /// <summary>
        /// Adds a state for every world not saved yet; a world that needs no stars starts unlocked.
        /// </summary>
        public void InitializeWorldsPersistence()
        {
            foreach (var map in GameData.maps.Where(map => !UserProgression.WorldsPersistence.ContainsWorld(map.id)))
            {
                var requiredStars = GetMapData(map.id).RequiredStarsAmount;
                UserProgression.WorldsPersistence.AddWorld(new WorldState
                {
                    MapId = map.id,
                    MapName = map.name,
                    RequiredStars = requiredStars,
                    IsMapUnlocked = requiredStars == 0
                });
            }

            SaveUserData();
        }

        public WorldState GetWorldState(MapDescription map)
        {
            return UserProgression.WorldsPersistence.GetWorldState(map.id);
        }

        /// <summary>
        /// In the order of the game data's world list.
        /// </summary>
        public List<WorldState> GetWorldStates()
        {
            return GameData.maps.Select(GetWorldState).ToList();
        }

        public void SaveWorldState(WorldState worldState)
        {
            UserProgression.WorldsPersistence.AddWorld(worldState);
            SaveUserData();
        }

        public TileState GetTileState(string mapId, Vector2Int coords)
        {
            return GetTileState(mapId, coords.x, coords.y);
        }

        /// <summary>
        /// A tile asked for the first time gets a new state, kept from then on, so every caller
        /// shares one state per tile.
        /// </summary>
        public TileState GetTileState(string mapId, int xCoord, int zCoord)
        {
            var tileState = UserProgression.TilesPersistency.GetTile(mapId, xCoord, zCoord);
            if (tileState == null)
            {
                tileState = new TileState { MapId = mapId, X = xCoord, Z = zCoord };
                UserProgression.TilesPersistency.AddTile(tileState);
            }

            return tileState;
        }

        public void SaveTile(TileState tileState)
        {
            UserProgression.TilesPersistency.AddTile(tileState);
            SaveUserData();
        }

        public bool IsTileBoughByEnergy(Vector2Int levelPlacement)
        {
            return GetTileState(CurrentMapDescription.id, levelPlacement).IsBoughtByEnergy;
        }
    }
}
