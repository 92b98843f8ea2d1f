/*
 * Lobby bottom-panel view that exposes its gallery button and lobby buttons. It forwards a VIP
 * button click as a VipPopupShown event tagged "VIP Button" and animates the buttons in or out
 * through Animator triggers.
 */
using System;
using UnityEngine;

namespace ColorGarden.Lobby.Views
{
    public class BottomPanelView : MonoBehaviour, IBottomPanelView, Game.Scripts.UI.GameTopPanel.IVipPopupEvent
    {
        [SerializeField] private Animator animator;
        [SerializeField] private RectTransform _galleryButton;
        [SerializeField] private LobbyButtons _lobbyButtons;

        public RectTransform GalleryButton
        {
            get { return _galleryButton; }
        }

        public LobbyButtons Buttons
        {
            get { return _lobbyButtons; }
        }

        public event Action<string> VipPopupShown;
        private bool _boxIsAvailable = false;

        private void Awake()
        {
            // Subscribes in Awake, so the serialized LobbyButtons reference must already be
            // assigned when the object wakes.
            Buttons.VipClicked += ButtonsOnVipClicked;
        }

        private void ButtonsOnVipClicked()
        {
            VipPopupShown?.Invoke("VIP Button");
        }


        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public bool ButtonsAreShown = true;

        public void UpdateLobbyButtons(bool show)
        {
            // When the requested state is already current, returning here stops the Show or Hide
            // trigger from firing again and replaying the animation.
            if (show == ButtonsAreShown)
            {
                return;
            }
            if (show == true)
            {
                animator.SetTrigger("Show");
            }
            else
            {
                animator.SetTrigger("Hide");
            }
            ButtonsAreShown = show;
        }
    }
}
