/*
 * Debug panel view with one event per debug button, a proxy state event carrying a flag and
 * IPAddress, a write-only ads button label, panel activation and a proxy IP setter.
 */
using System;
using System.Net;
using Game.ElroTec.Scripts.Common;

namespace Game.Scripts.UI.GameTopPanel
{
    public interface IDebugPanelView: IView
    {
        event Action OnDebugButtonClicked;
        event Action OnAdsButtonClicked;
        event Action OnResetButtonClicked;
        event Action OnCoinsButtonClicked;
        event Action OnEnergyButtonClicked;
        event Action OnVipButtonClicked;
        event Action OnExpButtonClicked;

        event Action<bool, IPAddress> OnProxyStateChanged;
        
        string AdsButtonText { set; }

        void SetPanelActive(bool isActive);
        void SetProxyIp(string ip);
    }
}
