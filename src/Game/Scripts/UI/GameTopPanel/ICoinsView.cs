/*
 * Coins view contract. It exposes add-more and collect events and a collect button transform. Coin
 * amount and per-minute rate are write-only setters. Collect readiness is set as a flag and a
 * value, and a timer update and a collect action are included.
 */
using System;
using Infra.AudioManager;
using UnityEngine;

namespace Game.Scripts.UI.GameTopPanel
{
    public interface ICoinsView : IBesierPointable, IViewAudioRequester
    {
        event Action AddMoreCoinsClicked;
        event Action CollectHarvestedCoinsClicked;
        RectTransform CollectButton { get; }
        double CoinAmount { set; }
        double CoinPerMin { set; }
        void SetReadyToCollect(bool isReadyToCollect);
        void SetReadyToCollectValue(double value);
        void UpdateTimerView(TimeSpan timeSpan);
        void CollectHarvestedCoins();
    }
}
