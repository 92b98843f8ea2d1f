using System;
using Core.HyperEngine.Scripts.Engine;
using Assets.Core.HyperEngine.Scripts.Meta;

/// <summary>
/// Game manager contract: VIP and star animation events, currency accessors and subscription
/// toggle.
/// </summary>
public interface IGameManager
{
	event Action VipPurchaseCompleted;
	event Action<Infra.AtoB.AtoBDataBase> AnimateStars;
	PaidCoins GetPaidCoins();
    BlockEnergy GetBlockEnergy();
    void SetSubscription(bool subscribed);
}
