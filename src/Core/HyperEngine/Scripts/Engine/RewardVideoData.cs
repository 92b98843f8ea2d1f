/*
 * Serializable rewarded video state for one map id: counters and next dates for energy and coins
 * videos.
 */
using System;
using Newtonsoft.Json;

namespace Core.HyperEngine.Scripts.Engine
{
    [JsonObject]
    public class RewardVideoData
    {
        public string MapId;
        public int CoinsRVCounter;
        public int EnergyRVCounter;
        public DateTime NextEnergyRVDate;
        public DateTime NextCoinsRVDate;
    }
}
