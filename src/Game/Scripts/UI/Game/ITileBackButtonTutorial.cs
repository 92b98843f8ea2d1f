/*
 * Tutorial-facing back button view exposing its RectTransform.
 */
using Game.ElroTec.Scripts.Common;
using UnityEngine;

namespace Game.Scripts.UI.Game
{
    public interface ITileBackButtonTutorial : IView
    {
        RectTransform Transform { get; }
    }
    
}
