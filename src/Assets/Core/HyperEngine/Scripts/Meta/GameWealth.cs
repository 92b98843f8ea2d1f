/*
 * JSON-serializable player wealth made of a block energy amount and paid coins, each carrying a
 * timestamp. The constructor creates both parts, so a new instance never holds null for either.
 * First run is detected from both timestamps still being DateTime.MinValue, the default of a
 * DateTime that was never set.
 */
using System;
using Newtonsoft.Json;

namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [JsonObject]
    public class GameWealth
    {
        public BlockEnergy BlockEnergy;
        public PaidCoins PaidCoins;

        public GameWealth()
        {
            BlockEnergy = new BlockEnergy();
            PaidCoins = new PaidCoins();
        }

        public bool IsFirstRun()
        {
            // Both timestamps must be unset; if only the energy date was ever written, this
            // returns false.
            return PaidCoins.LastAccumulationCoinsDate == DateTime.MinValue && BlockEnergy.UpdateDate == DateTime.MinValue;
        }
    }

    [JsonObject]
    public class BlockEnergy
    {
        public int Amount;
        public DateTime UpdateDate;
    }

    /// <summary>
    /// Constant labels grouped under block energy; RVEnergyTrigger reuses the RV completed
    /// analytics event name so the two strings always match.
    /// </summary>
    public class TriggeredByBlockEnergy
    {
        public const string OfflineUpdateEnergyTrigger = "FreeEconomy/OfflineCollectedBlockPackages";
        public const string VipEnergyPacksInstantlyTrigger = "Purchase/VipPackagesInstantly";
        public const string AcquireTileAccessTrigger = "TileAccess";
        public const string FreeTimerRewardEnergyTrigger = "FreeEconomy/PackagesByFreeTimerReward";
        public const string RVEnergyTrigger = AnalyticsEventTypes.RVCompleted;
        public const string PurchasePackageTrigger = "Purchase/PurchaseStore/Package";
        public const string FirstLaunchEnergyTrigger = "Initialize First Launch Block Energy Amount";
    }

    public enum BlockEnergyType
    {
        Package,
        Free,
        Shared
    }

    [JsonObject]
    public class PaidCoins
    {
        public double Amount;
        public double CoinsPerMin;
        public DateTime LastAccumulationCoinsDate;
    }
}
