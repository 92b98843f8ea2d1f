/*
 * Declares two contracts: IVipPopupEvent, which raises a string when a VIP popup shows, and
 * ITopPanelView, the top panel's contract. The panel raises tile access and popup requests as
 * events, exposes the economy, resources config, Bezier points and maximum energy, and takes coin,
 * energy and star updates. Update methods with a View suffix take only the amount, while
 * UpdateEnergyAmount also takes an energy type and a trigger name.
 */
using System;
using ColorGarden;
using Core.HyperEngine.Scripts.Engine;
using Assets.Core.HyperEngine.Scripts.Meta;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Data;
using Game.Scripts.Game;
using Infra.AtoB;
using Infra.AudioManager;
using UnityEngine;

namespace Game.Scripts.UI.GameTopPanel
{
    public interface IVipPopupEvent
    {
        event Action<string> VipPopupShown;
    }

    public interface ITopPanelView : IViewAudioRequester
    {
        /// <summary>
        /// The bool travels with the tile coordinates, matching the spendEnergy argument of
        /// AttemptAcquireTileAccess.
        /// </summary>
        event Action<Vector2Int, bool> AttemptTileAccess;
        event Action<Vector2Int> OpenTilePopup;
        event Action<string> OpenMapUnlockAnimationPopup;
        
        WorldState NextUnlockWorld { get; }
        EconomyController EconomyController { get; }
        GameResourcesConfig GameResourcesConfig { get; }
        
        BesierPointInput CoinsBesierPoint { get; }
        BesierPointInput BlockBoxBesierPoint { get; }
        int MaxEnergyAmount { get; }

        void SetActive(bool value);
        void HandleLockedMap();
        void AttemptAcquireTileAccess(Vector2Int coords, bool spendEnergy);
        void ShowCurrencyBar(bool show);
        void UpdateCoinsAmount(double coinsAmount);
        void UpdateEnergyAmount(int updatedEnergyAmount, BlockEnergyType blockEnergyType, string triggeredBy);
        void SetStars(int amount);

        /// <summary>
        /// Builds animation data for count reward prefabs of the given reward type.
        /// </summary>
        AtoBDataExtended PrepareDataToAnimate(GameObject rewardPrefab, int count, RewardType type);
        void UpdateCoinsAmountView(double coinsAmount);
        void UpdateEnergyAmountView(int updatedEnergyAmount);
    }
}
