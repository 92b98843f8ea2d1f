/*
 * Turns clicks on the four lobby buttons into events, playing the "ButtonClicked" sound first when
 * an audio manager has been set. Listeners are attached in Start, and the VIP button is injected
 * rather than assigned in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Infra.AudioManager;
using Zenject;

public class LobbyButtons : MonoBehaviour, IViewAudioRequester
{
    [SerializeField] Button _collectionButton;
    [SerializeField] Button _settingsButton;
    [SerializeField] Button _storeButton;
    /// <summary>
    /// Resolved by Zenject under the id "VipButton"; Start dereferences it, so it must be bound
    /// before Start runs.
    /// </summary>
    [Inject(Id = "VipButton")] Button _vipButton;

    IViewAudioManager _viewAudioManager;
    public IViewAudioManager ViewAudioManager { set { _viewAudioManager = value; } }

    public event Action GalleryClicked;
    public event Action SettingsClicked;
    public event Action<string> StoreClicked;
    public event Action VipClicked;

    private void Start()
    {
        _collectionButton.onClick.AddListener(OnCollection);
        _settingsButton.onClick.AddListener(OnSettingsClicked);
        _storeButton.onClick.AddListener(OnStoreClicked);
        _vipButton.onClick.AddListener(OnVipClicked);
    }

    /// <summary>
    /// Runs the gallery path from code, sound included, without a real click.
    /// </summary>
    public void ClickGalleryButton() => OnCollection();

    void OnVipClicked()
    {
        _viewAudioManager?.PlaySound("ButtonClicked");
        VipClicked?.Invoke();
    }

    private void OnSettingsClicked()
    {
        _viewAudioManager?.PlaySound("ButtonClicked");
        SettingsClicked?.Invoke();
    }

    void OnCollection()
    {
        _viewAudioManager?.PlaySound("ButtonClicked");
        GalleryClicked?.Invoke();
    }

    void OnStoreClicked()
    {
        _viewAudioManager?.PlaySound("ButtonClicked");
        // Store listeners always receive this fixed string as the request's origin.
        StoreClicked?.Invoke("Lobby/GetBlocksClicked");
    }
}
