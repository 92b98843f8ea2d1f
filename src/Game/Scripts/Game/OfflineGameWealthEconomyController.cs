/*
 * Credits energy and paid coins for time the game was not running, using the dates GameManager
 * saved when each timer was last scheduled. CalculateAddedOfflineGameResources handles energy
 * first, then coins. Each path counts the whole periods that have gone by and writes a new
 * next-due date that keeps the unfinished part of the current period. It then rewards the counted
 * periods. Dates never set or lying in the future are skipped, and coins have an extra guard for
 * dates far ahead; energy gain is capped at the panel maximum and coins are scaled by
 * OfflinePaidCoinsMultiplier.
 */
using System;
using Assets.Core.HyperEngine.Scripts.Meta;
using Game.Scripts.Data;
using Infra.Controllers.Core;
using UnityEngine;
using Game.Scripts.UI.GameTopPanel;

namespace Game.Scripts.Game
{
    public class OfflineGameWealthEconomyController : ControllerBase
    {
        private readonly GameResourcesConfig _gameResourcesConfig;
        private readonly VipSubscriptionConfig _vipConfig;
        
        private readonly double _timerPeriodDuration;
        private readonly double _accumulationCoinsPeriodDuration;
        
        private const int MillisecondsInHour = 3600000;
        private const int MinutesInHour = 60;

        public OfflineGameWealthEconomyController(
            GameResourcesConfig gameResourcesConfig,
            VipSubscriptionConfig vipConfig,
            ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _vipConfig = vipConfig;
            _gameResourcesConfig = gameResourcesConfig;
            _timerPeriodDuration = gameResourcesConfig.EnergyTimerPeriod * MillisecondsInHour;
            _accumulationCoinsPeriodDuration = gameResourcesConfig.HarvestingCoinsUpdateUIPeriod * MinutesInHour;
        }

        public void CalculateAddedOfflineGameResources()
        {
            CalculateAddedOfflineBlockEnergies();
            CalculateAddedOfflinePaidCoins();
        }

        private void CalculateAddedOfflineBlockEnergies()
        {
            var timerLastUpdateDate = GameManager.instance.GetBlockEnergy().UpdateDate;

            // DateTime.MinValue means no date was ever saved. A date after now, as when the clock
            // has been set back, would give a negative span.
            if (timerLastUpdateDate == DateTime.MinValue ||
                timerLastUpdateDate > DateTime.Now)
            {
                return;
            }

            var passedTimerPeriods = CalculateAmountPassedTimerPeriods(timerLastUpdateDate);
            AddedOfflineBlockEnergies(passedTimerPeriods);
        }

        private void CalculateAddedOfflinePaidCoins()
        {
            var timerLastUpdateDate = GameManager.instance.GetPaidCoins().LastAccumulationCoinsDate;

            // Runs before the future-date check below and may rewrite the saved date.
            if (!IsValidMigrationCollectEconomicToAutoHarvesting(timerLastUpdateDate)) return;
            
            if (timerLastUpdateDate == DateTime.MinValue ||
                timerLastUpdateDate > DateTime.Now)
            {
                return;
            }

            var passedTimerPeriods = CalculateAmountPassedCoinsTimerPeriods(timerLastUpdateDate);
            AddedOfflinePaidCoins(passedTimerPeriods);
        }

        private bool IsValidMigrationCollectEconomicToAutoHarvesting(DateTime lastUpdateDate)
        {
            // The bound is -1 divided by the step length in hours. With 1/60 h it is -60, so a
            // saved date more than 60 hours ahead is reset to now and nothing is paid this time.
            // Dates up to 60 hours ahead pass here and are then skipped by the future-date check.
            if ((DateTime.Now - lastUpdateDate).TotalHours < -1 / _gameResourcesConfig.HarvestingCoinsUpdateUIPeriod)
            {
                GameManager.instance.UpdateLastAccumulationCoinsDate(DateTime.Now);
                return false;
            }

            return true;
        }

        private int CalculateAmountPassedCoinsTimerPeriods(DateTime lastUpdateDate)
        {
            // The saved date is the next due time, so one period is added back. With one-minute
            // steps and a due time 10.5 minutes ago, the span is 11.5 minutes, the loop counts 11
            // periods and 0.5 minutes are left.
            TimeSpan diffToNow = DateTime.Now - lastUpdateDate.AddHours(-_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod);
            TimeSpan coinsUpdatePeriod = TimeSpan.FromHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod);

            int passedCoinsUpdatePeriods = 0;

            while (diffToNow > coinsUpdatePeriod)
            {
                passedCoinsUpdatePeriods++;
                diffToNow -= TimeSpan.FromHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod);

                // The count rises before the check, so at most 1001 periods are returned, and any
                // remaining time stays in diffToNow.
                if (passedCoinsUpdatePeriods > 1000)
                    break;
            }

            // The leftover part of the current period sets the next due date. With 0.5 of a
            // one-minute step left over, it becomes now plus 0.5 minutes.
            HandleCurrentCoinsTimerProgress(diffToNow.TotalHours);

            return passedCoinsUpdatePeriods;
        }

        private int CalculateAmountPassedTimerPeriods(DateTime lastUpdateDate)
        {
            // Same scheme as the coin count, using EnergyTimerPeriod steps (36 s by default) and a
            // cap of 101 periods.
            TimeSpan diffToNow = DateTime.Now - lastUpdateDate.AddHours(-_gameResourcesConfig.EnergyTimerPeriod);
            TimeSpan energyTimerPeriod = TimeSpan.FromHours(_gameResourcesConfig.EnergyTimerPeriod);

            int passedEnergyTimerPeriods = 0;

            while (diffToNow > energyTimerPeriod)
            {
                passedEnergyTimerPeriods++;
                diffToNow -= TimeSpan.FromHours(_gameResourcesConfig.EnergyTimerPeriod);

                if (passedEnergyTimerPeriods > 100)
                    break;
            }

            HandleCurrentTimerProgress(diffToNow.TotalHours);

            return passedEnergyTimerPeriods;
        }

        private void HandleCurrentTimerProgress(double totalHours)
        {
            // The next energy payout falls one period after the start of the unfinished period.
            DateTime date = DateTime.Now + TimeSpan.FromHours(_gameResourcesConfig.EnergyTimerPeriod - totalHours);
            GameManager.instance.UpdateBlockEnergyTimer(date);
        }


        private void HandleCurrentCoinsTimerProgress(double totalHours)
        {
            DateTime date = DateTime.Now + TimeSpan.FromHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod - totalHours);
            GameManager.instance.UpdateLastAccumulationCoinsDate(date);
        }

        private DateTime GetLastTimerUpdateDate(double fullTimerPeriods, float timerDuration)
        {
            double passedTimerRemainHours = (fullTimerPeriods % 1) * timerDuration;
            return DateTime.Now.AddHours(passedTimerRemainHours == 0 ? timerDuration : passedTimerRemainHours);
        }

        private void AddedOfflinePaidCoins(int passedTimerPeriods)
        {
            if (passedTimerPeriods == 0) return;

            // Periods times the current coins-per-minute value times the offline multiplier: 11
            // periods at 0.5 with 0.8 give 4.4 coins.
            double paidCoins = passedTimerPeriods * GameManager.instance.GetCoinsPerMin() *
                               _gameResourcesConfig.OfflinePaidCoinsMultiplier;

            GameManager.instance.RewardCoinsAmount(paidCoins);
        }

        private void AddedOfflineBlockEnergies(int passedTimerPeriods)
        {
            if (passedTimerPeriods == 0) return;

            // The upper bound is the larger of the current amount and the maximum, so energy
            // already over the cap is kept and never cut. Amount 4 with 3 periods at 3 each and
            // maximum 12 gives 13, clamped to 12. Amount 15 stays 15.
            var energy = Mathf.Clamp((passedTimerPeriods * MonoSingleton<TopPanelView>.instance.EnergyPerDuration) +
                                     GameManager.instance.GetBlockEnergy().Amount,
                GameManager.instance.GetBlockEnergy().Amount,
                Mathf.Max(GameManager.instance.GetBlockEnergy().Amount, MonoSingleton<TopPanelView>.instance.MaxEnergyAmount));

            GameManager.instance.UpdateBlockEnergyAmount(energy, BlockEnergyType.Shared, TriggeredByBlockEnergy.OfflineUpdateEnergyTrigger);
        }

        protected override void OnStart()
        {
        }
    }
}
