/*
 * Base view contract: turn the view on or off.
 */
namespace Game.ElroTec.Scripts.Common
{
    public interface IView
    {
        void SetActive(bool isActive);
    }
}
