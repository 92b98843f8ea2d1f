/*
 * Animated reset-position button view that raises a Clicked event.
 */
using System;
using Game.ElroTec.Scripts.Common;

namespace Game.Scripts.Game.CustomViews
{
    public interface IResetPositionButtonView : IAnimatedView
    {
        event Action Clicked;
    }
}
