/*
 * Runs the live energy and coin-harvesting clocks from per-frame deltas against wall-clock payout
 * dates. Inizialize must be called with the next payout dates before UpdateEnergy or
 * UpdateHarvesting are pumped. Each update pays out once DateTime.Now reaches the stored date. It
 * also accumulates deltaTime so the tick events report the remaining TimeSpan about once a second.
 * All four events are invoked without a null check, so each needs a subscriber before the first
 * update reaches it.
 */
using System;
using Infra.Controllers.Core;
using UnityEngine;
using Game.Scripts.Data;
using Game.Scripts.Model;

namespace Game.Scripts.Game
{
    public class EconomyController : ControllerBase
    {
        public event Action<TimeSpan> EnergyTimerTick;
        public event Action<TimeSpan> HarvestingTimerTick;
        public event Action<int> RewardEnergy;
        public event Action<double> RewardCoins;

        private const float TIMER_TICK_STEP = 1f;

        private GameResourcesConfig _gameResourcesConfig;
        private VipSubscriptionConfig _vipSubscriptionConfig;
        private IUserModel _userModel; 

        private DateTime _harvestingNextPayOutDate;
        private DateTime _energyNextPayOutDate;

        private float _accumulationCoinsPeriod;
        private float _accumulationEnergyPeriod;

        /// <summary>
        /// Seconds gathered toward the next once-per-second tick, kept separately for energy and
        /// harvesting.
        /// </summary>
        private float _oneSecEnergyTimerCurrent;
        private float _oneSecHarvestingTimerCurrent;

        public EconomyController(VipSubscriptionConfig vipSubscriptionConfig, GameResourcesConfig gameResourcesConfig,
                                            IUserModel userModel, ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _vipSubscriptionConfig = vipSubscriptionConfig;
            _gameResourcesConfig = gameResourcesConfig;
            _userModel = userModel;
        }

        public void Inizialize(DateTime harvestingDate, DateTime energyDate)
        {
            _energyNextPayOutDate = energyDate;
            _harvestingNextPayOutDate = harvestingDate;
            _accumulationCoinsPeriod = _gameResourcesConfig.HarvestingCoinsUpdateUIPeriod;
            _accumulationEnergyPeriod = _gameResourcesConfig.EnergyTimerPeriod;
        }

        public void SetEnergyUpdateDate(DateTime energyDate)
        {
            _energyNextPayOutDate = energyDate;
            GameManager.instance.UpdateBlockEnergyTimer(energyDate);
        }

        public void SetHarvestingUpdateDate(DateTime haevestingDate)
        {
            _harvestingNextPayOutDate = haevestingDate;
        }

      
        public void UpdateEnergy(float deltaTime)
        {   
             UpdateEnergyTimer(deltaTime);
             UpdateEnergyTickTimer(deltaTime);
        }

        public void UpdateHarvesting(float deltaTime)
        {
            UpdateHarvestingTimer(deltaTime);
            UpdateHarvestingTickTimer(deltaTime);
        }

        private void UpdateHarvestingTimer(float deltaTime)
        {
            // The harvest date is not moved here, so RewardCoins fires on every call until
            // SetHarvestingUpdateDate sets a later date.
            if (DateTime.Now >= _harvestingNextPayOutDate)
            {
                CollectHarvestedCoins();
            }
        }

        private void UpdateHarvestingTickTimer(float deltaTime)
        {
            _oneSecHarvestingTimerCurrent += deltaTime;

            if (_oneSecHarvestingTimerCurrent >= TIMER_TICK_STEP)
            {
                TimeSpan span = _harvestingNextPayOutDate - DateTime.Now;
                HarvestingTimerTick.Invoke(span);
                // Subtracting one instead of zeroing keeps the overshoot: 0.98 plus a 0.05 frame
                // gives 1.03, one tick fires, and 0.03 carries over. At most one tick fires per
                // call.
                _oneSecHarvestingTimerCurrent--;
            }
        }
        
        private void UpdateEnergyTimer(float deltaTime)
        {
            if (_energyNextPayOutDate <= DateTime.Now)
            {
                // The default config gives 3 energy per payout, times the VIP energy multiplier
                // when subscribed.
                RewardEnergy.Invoke(_gameResourcesConfig.EnergyRewardPerDuration * GetVIPEnergy());
                // The next payout counts from now, not from the missed date, so time past the due
                // date is not carried into the next period.
                _energyNextPayOutDate = DateTime.Now.AddHours(_accumulationEnergyPeriod);
            }
        }

        private void UpdateEnergyTickTimer(float deltaTime)
        {
            _oneSecEnergyTimerCurrent += deltaTime;

            if (_oneSecEnergyTimerCurrent >= TIMER_TICK_STEP)
            {
                TimeSpan span = _energyNextPayOutDate - DateTime.Now;
                EnergyTimerTick.Invoke(span);
                _oneSecEnergyTimerCurrent--;
            }
        }


        public double CalculateRewardCoinsPerPeriod()
        {
            // The fixed StartCoinsPerPeriod is added on top of the harvested rate here and nowhere
            // else.
            return GetHarvestedCoinsAmountPerPeriod() + _gameResourcesConfig.StartCoinsPerPeriod;
        }

        public void CollectHarvestedCoins(bool withAd = false)
        {
            RewardCoins.Invoke(GetHarvestedCoinsAmountPerPeriod(withAd));
        }

        public double GetHarvestedCoinsAmountPerPeriod(bool withAd = false)
        {
            // Spreads the harvesting amount over HarvestingCoinsPeriod and scales it to one update
            // step. With amount 240, no VIP, 24 h and 1/60 h steps, 240 / 24 × 1/60 gives about
            // 0.167 coins per step.
            var rate = GameManager.instance.GetHarvestingAmout() * GetVIPCoinsRate() / _gameResourcesConfig.HarvestingCoinsPeriod *
                               _gameResourcesConfig.HarvestingCoinsUpdateUIPeriod;
            if (withAd)
                rate *= _gameResourcesConfig.CollectCoinsRVMultiplier;

            return rate;
        }

        private int GetVIPEnergy()
        {
            return _userModel.IsVIPSubscribed ? _vipSubscriptionConfig.VipEnergyPerDurationMultiplier : 1;
        }

        private float GetVIPCoinsRate()
        {
            return _userModel.IsVIPSubscribed ? _vipSubscriptionConfig.BoostCoinsPerMinMultiplier : 1;
        }
        
        protected override void OnStart()
        {
        }
    }
}
