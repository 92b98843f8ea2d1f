/*
 * Lobby bottom panel exposing a gallery button transform and buttons, with show and activate
 * switches.
 */
using UnityEngine;

namespace ColorGarden.Lobby.Views
{
    public interface IBottomPanelView
    {
        RectTransform GalleryButton { get; }
        LobbyButtons Buttons { get; }
        void UpdateLobbyButtons(bool show);
        void SetActive(bool value);
    }
}
