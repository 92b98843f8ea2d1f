/*
 * Animated back button view with audio, a Clicked event and its RectTransform.
 */
using System;
using Game.ElroTec.Scripts.Common;
using Infra.AudioManager;
using UnityEngine;

namespace Game.Scripts.UI.Game
{
    public interface ITileBackButtonView :IAnimatedView, IViewAudioRequester
    {
        event Action Clicked;
        RectTransform Transform { get; }
    }
}
