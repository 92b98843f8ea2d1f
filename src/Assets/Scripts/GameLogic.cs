/*
 * Scene singleton that connects the injected game model to map loading and the UI. Awake builds an
 * id-keyed block lookup for the tile map drawer and initializes the model from the serialized game
 * data. Start then subscribes to the model's map-loaded event before asking for the last played
 * world, so the handler is attached before that load. Tile-load requests, world navigation and
 * decoration or star events are passed on to other components.
 */
using System;
using System.Collections.Generic;
using ColorGarden;
using Game.ElroTec.Scripts.Common;
using Game.ElroTec.Scripts.Data;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using Assets.Game.Scripts.Data;

using Game.Scripts.Model;

using UnityEngine;
using Game.Scripts.UI;
using Core.HyperEngine.Scripts.Engine;
using Zenject;

namespace Assets.Scripts
{
    public class GameLogic : MonoSingleton<GameLogic>, IGameLogicView
    {
        [Inject]
        private IWorldNavigationBarView _worldNavigationBarView;
        [Inject]
        private global::Game.Scripts.Model.IGameModel _injectedGameModel;
        
        #region Fields

        [SerializeField]
        public TextAsset _gameData;

        #endregion

        #region Actions

        public event Action<UnityEngine.Vector2Int, bool> LoadTileRequest;
        public event Action DecorationsCompleted;
        /// <summary>
        /// Static, so listeners can subscribe without holding a reference to this instance.
        /// </summary>
        public static event Action<int, TileBlockView> StarsPrizeReached;

        #endregion

        #region Properties

        public GameModel GameModel => _gameModel;

        #endregion

        [Serializable]
        public class WorldAccess
        {
            public string Id;
            public TextAsset JsonAsset;
        }

        public WorldAccess[] WorldsAccess;
        
        private GameModel _gameModel;
        
        private void InitMapAndBlocks()
        {
            //map is always the same and not dependent on config
            BlocksMetaDataContainer blockListDescription = new BlocksMetaDataContainer();
            
            blockListDescription._blocks = new Dictionary<int, BlockMetaData>();
                
            // convert Array to the dictionary for better performance
            foreach (var blockData in BlockManager.instance.BlocksMetadata)
                blockListDescription._blocks.Add(blockData.Id, blockData);
                
            TileMapDrawer.SetBlockContainer(blockListDescription);
            
            // The cast throws InvalidCastException if the bound model is not a GameModel.
            _gameModel = (GameModel) _injectedGameModel;
            // Must run in Awake, because Start uses the initialized model and Unity calls Awake
            // first.
            _gameModel.Init(_gameData);
        }

        protected override void Awake()
        {
            base.Awake();
            InitMapAndBlocks();
            
           
        }

        protected override void InternalInit()
        {
            
        }

        protected override void InternalOnDestroy()
        {
            
        }

        public void LoadTile(Vector2Int levelPlacement, bool spendEnergy = false)
        {
            // With no subscribers the request is silently dropped.
            LoadTileRequest?.Invoke(levelPlacement, spendEnergy);
        }
        
        private void OnMapDataLoaded(MapDescription map)
        {
            MonoSingleton<GameUIManager>.instance.WorldNavBarTitel = map.name;
            
            // The map is loaded from the model's current map data, not from the map argument.
            StartCoroutine(MonoSingleton<TileManager>.instance.LoadMap(_gameModel.CurrentMapData, false));
            GameManager.instance.SaveLastMapLoaded(map.id);
        }

        public void NavigateWorld(NavigationButtonSign direction)
        {
            // Any direction other than Left or Right is ignored.
            switch (direction)
            {
                case NavigationButtonSign.Left: _gameModel.LoadPrevWorld(); break;
                case NavigationButtonSign.Right: _gameModel.LoadNextWorld(); break;
            }
        }
        
        public void TriggerDecorationsComplete() => DecorationsCompleted?.SafeInvoke(true);
        public void TriggerStarsPrizeReach(int amount, TileBlockView lastBlock) => StarsPrizeReached?.SafeInvoke(amount, lastBlock, true);
        
        private void Start()
        {
            // Subscribing before the load call keeps the first map-loaded notification from being
            // missed.
            _gameModel.OnMapDataIsLoaded += OnMapDataLoaded;
            _gameModel.LoadLastPlayedWorld();
        }
    }
 
    
}
