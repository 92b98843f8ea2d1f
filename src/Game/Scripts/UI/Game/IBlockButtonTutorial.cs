/*
 * Tutorial view of a block button: click event, state flags and a RectTransform.
 */
using Game.ElroTec.Scripts.Common;
using UnityEngine;

namespace Game.Scripts.UI.Game
{
    public interface IBlockButtonTutorial
    {
        event System.Action Clicked;
        bool IsCompleted { get; }
        bool IsActiveAndEnabled { get; }

        bool IsSelected { get; }
        RectTransform RectTransform { get; }
    }
}
