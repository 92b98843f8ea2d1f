/*
 * Animated loading screen that reports whether it is shown and can show a processing state.
 */
using Game.ElroTec.Scripts.Common;

namespace ColorGarden
{
    public interface ILoadingScreenView : IAnimatedView
    {
        bool IsShown { get; }
        void ShowProcessing();
    }
}
