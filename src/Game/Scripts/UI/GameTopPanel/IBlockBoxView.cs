/*
 * Energy box view with a Bezier point, audio, a time string, an energy amount and a timer update.
 */
using System;
using Infra.AudioManager;

namespace Game.Scripts.UI.GameTopPanel
{
    public interface IBlockBoxView : IBesierPointable, IViewAudioRequester
    {
        event Action AddMoreCoinsClicked;

        string TimeValue { get; set; }

        int BlockEnergyAmount { get; set; }
        void UpdateNextEnergyTimer(TimeSpan timeSpan);
    }
}
