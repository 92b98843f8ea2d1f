/*
 * Animated share button with a click event and write-only interactable and reward setters.
 */
using System;
using Game.ElroTec.Scripts.Common;

namespace ColorGarden
{
    public interface IShareTileButton : IAnimatedView
    {
        event Action Clicked;
        bool IsInteractable { set; }
        long ShareReward { set; }
    }
}
