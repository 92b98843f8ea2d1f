/*
 * Contract for turning a fade overlay on or off.
 */
namespace Game.Scripts.Game.Popups
{
    public interface IPopupManager
    {
        void SetFadeActive(bool isActive);
    }
}
