using System;

namespace Game.Scripts.UI
{
    /// <summary>
    /// Rate-us popup; force shows it even when the player was asked before.
    /// </summary>
    public interface IRateGameView
    {
        event Action PopupOpened;
        event Action PopupClosed;
        event Action ButtonClicked;
        void TriggerRating(bool force);
    }
}
