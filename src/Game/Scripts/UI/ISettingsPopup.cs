/*
 * Settings popup with an active flag, close, and a rate-us popup.
 */
namespace Game.Scripts.UI
{
    public interface ISettingsPopup
    {
        bool IsActive { get; set; }
        void Close();
        void ShowRateUsPopup();
    }
}
