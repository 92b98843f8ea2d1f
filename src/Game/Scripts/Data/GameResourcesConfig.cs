/*
 * Inspector-editable asset, creatable from the Create menu, holding the tuning numbers for energy,
 * coin harvesting, offline gains and rewarded-video limits. EconomyController and
 * OfflineGameWealthEconomyController read it. The periods are in hours and are turned into
 * DateTime offsets with AddHours or TimeSpan.FromHours.
 */
using UnityEngine;

namespace Game.Scripts.Data
{
    [CreateAssetMenu(fileName = "GameResources Config")]
    public class GameResourcesConfig : ScriptableObject
    {
        public int StartCoinsPerPeriod;

        //Enegry 
        [Tooltip("How many energy we receive per Duration")]
        public int EnergyRewardPerDuration = 3;

        /// <summary>
        /// Hours between energy payouts; 0.01 h is 36 seconds.
        /// </summary>
        public float EnergyTimerPeriod = 0.01f;

        public int StartEnergy = 5;
        public int StartCoinsForNewUsers = 500;

        [Tooltip("Period after which accumulate paid coins (in hours)")]
        public float HarvestingCoinsPeriod = 24f;
        /// <summary>
        /// Hours per coin accumulation step. 1/60f is float division and gives one minute.
        /// </summary>
        public float HarvestingCoinsUpdateUIPeriod = 1/60f;

        [Tooltip("During offline user don't get full paid coins amount")]
        public float OfflinePaidCoinsMultiplier = 0.8f;
        /// <summary>
        /// Read by no code; the offline loop stops itself after about a thousand coin periods
        /// instead.
        /// </summary>
        public int MaxOfflineHoursGainCap = 4;

        
        public int MaxEnergyAmount = 12;

        public int AddEnergyPerRV = 1;
        /// <summary>
        /// Applied to the per-step coin amount when collecting with a rewarded video, doubling it
        /// by default.
        /// </summary>
        public long CollectCoinsRVMultiplier = 2;

        public int EnergyRVLimitPerDay = 5;
        public int HarvestingCoinsRVLimitPerDay = 5;

        public int RVRespawnTimeHours = 24;
        
        public int SharePrizeAmount = 50;

    }
}
