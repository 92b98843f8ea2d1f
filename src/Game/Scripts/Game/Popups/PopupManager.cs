/*
 * Singleton popup manager that shows or hides a fade overlay object. The overlay starts hidden
 * because Start turns it off.
 */
using UnityEngine;

namespace Game.Scripts.Game.Popups
{
    public class PopupManager : MonoSingleton<PopupManager>, IPopupManager
    {
        [SerializeField] private GameObject _fade;
		[SerializeField] private Transform _staticPopupsContainer;
       

        public void SetFadeActive(bool isActive)
        {
            _fade.SetActive(isActive);
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
           
        }

        private void Start()
        {
            // Runs at Start, so a SetFadeActive(true) made before this frame's Start is
            // overridden.
            SetFadeActive(false);
        }
    }
}
