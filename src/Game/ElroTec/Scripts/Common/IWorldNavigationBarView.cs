/*
 * Defines the Left and Right navigation directions and the navigation bar view contract: a click
 * event per direction, plus a title, gallery mode and notify-indicator flags.
 */
using System;
using Infra.AudioManager;
using UnityEngine;

namespace Game.ElroTec.Scripts.Common
{
    public enum NavigationButtonSign
    {
        Left,
        Right
    }

    public interface IWorldNavigationBarView : IView, IViewAudioRequester
    {
        event Action<NavigationButtonSign> NavigationButtonClicked;
        string WorldTitle { get; set; }

        bool IsGallery { get; set; }

        bool IsVisibleNotifyIndicator { get; set; }
    }
}
