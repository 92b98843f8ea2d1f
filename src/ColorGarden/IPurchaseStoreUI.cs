/*
 * Store UI that can be opened with a trigger name and raises Closed and Purchased events.
 */
using System;
using Infra.AudioManager;

namespace ColorGarden
{
    public interface IPurchaseStoreUI : IViewAudioRequester
    {
        event Action Closed;
        event Action<RewardType, long> Purchased;
        void Open(string triggeredBy);
    }
}
