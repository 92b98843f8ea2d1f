/*
 * Holds the player's saved progress as a Newtonsoft JSON object made of public fields.
 * GameInstaller loads one instance and passes it to both the user model and the game model.
 */
using System.Collections.Generic;
using Core.HyperEngine.Scripts.Engine;
using Newtonsoft.Json;

namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [JsonObject]
    public class PlayerProgressData
    {
        /// <summary>
        /// Initial values make a new record usable: it starts as a first launch, and its nested
        /// objects and list are never null.
        /// </summary>
        public bool FirstLaunch = true;
        public int StarsCollected;
        public int CachedId;
        public bool IsSubscribed;
        public bool IsSubscribeProcessing;
        public bool RateUsAppeared;
        public bool IsNotifyMe;
        public string LastMapPlayed;
        public GameWealth GameWealth = new GameWealth();
        public List<RewardVideoData> RewardVideoDates = new List<RewardVideoData>();
        public TilesPersistence TilesPersistency = new TilesPersistence();
        public WorldsPersistence WorldsPersistence = new WorldsPersistence();
    }
}
