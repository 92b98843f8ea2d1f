/*
 * View that can be shown or hidden with animation, on top of plain IView activation.
 */
namespace Game.ElroTec.Scripts.Common
{
    public interface IAnimatedView : IView
    {
        void SetActiveAnimated(bool isActive);
    }
}
