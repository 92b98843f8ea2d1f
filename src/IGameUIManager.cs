using System;
using System.Threading;
using System.Threading.Tasks;
using Assets.Core.HyperEngine.Scripts.Meta;
using Game.ElroTec.Scripts.Common;
using Infra.AtoB;
using UnityEngine;

/// <summary>
/// Game UI manager contract. It raises StarArrived with an int and runs a level-complete animation
/// that a CancellationToken can stop. It also covers hints, gradient color, top panel stars and
/// exiting the game.
/// </summary>
public interface IGameUIManager
{
    event Action<int> StarArrived;
    Task ShowLevelCompleteAnimation(CancellationToken stopToken);
    void ShowDecorationHint(bool isShow);
    void SetGradientBottomColor(Color gradient);
    void UpdateTopPanelStars(int count);
    void ExitGame();
}
