/*
 * Rebuilds one button per tile of the current world's map each time it is shown or refreshed, and
 * keeps them in a dictionary keyed by tile coordinates. SetActive ties the gallery's visibility to
 * the navigation bar's gallery flag. Picking a tile closes the gallery, which raises Closed, and
 * then asks the top panel to go to that tile.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The current world's tiles as a grid of buttons; a button opens its tile.
/// </summary>
public class GalleryUI : MonoSingleton<GalleryUI>, IGalleryView
{
    [Inject] private IWorldNavigationBarView _worldNavigationBarView;

    [SerializeField] private Button _tileButtonPrefab;
    [SerializeField] private Transform _buttonsContainer;
    [SerializeField] private Button _closeButton;

    /// <summary>
    /// Keyed by (x, z) of the map, with z stored in the vector's y. GetButtonOf reads it, so a
    /// coordinate outside the last built grid throws.
    /// </summary>
    private readonly Dictionary<Vector2Int, Button> _tileButtons = new Dictionary<Vector2Int, Button>();

    public event Action Closed;

    protected override void InternalInit()
    {
        _closeButton.onClick.AddListener(Close);
    }

    protected override void InternalOnDestroy()
    {
        _closeButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// The navigation bar moves to its gallery place while the gallery shows.
    /// </summary>
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        _worldNavigationBarView.IsGallery = isActive;
        if (isActive)
        {
            UpdateGallery();
        }
    }

    public void UpdateGallery()
    {
        foreach (var button in _tileButtons.Values)
        {
            // Destroy waits until the end of the frame, so the old buttons stay in the container
            // until then. Clearing the dictionary removes them from lookups at once.
            Destroy(button.gameObject);
        }

        _tileButtons.Clear();
        var mapData = GameLogic.instance.GameModel.CurrentMapData;
        for (var x = 0; x < mapData.Width; x++)
        {
            for (var z = 0; z < mapData.Depth; z++)
            {
                // Declared inside the loop, so each click handler captures its own coordinates. A
                // 3 by 2 map gives six buttons, from (0,0) to (2,1).
                var coords = new Vector2Int(x, z);
                var button = Instantiate(_tileButtonPrefab, _buttonsContainer);
                button.name = $"GalleryTile_{x}_{z}";
                button.onClick.AddListener(() => OnTileButtonClicked(coords));
                _tileButtons.Add(coords, button);
            }
        }
    }

    public RectTransform GetButtonOf(Vector2Int coords)
    {
        return (RectTransform) _tileButtons[coords].transform;
    }

    private void OnTileButtonClicked(Vector2Int coords)
    {
        // Closing first clears the navigation bar's gallery flag and raises Closed, both before
        // the tile is opened.
        Close();
        TopPanelView.instance.TryGoToTile(coords);
    }

    private void Close()
    {
        SetActive(false);
        Closed?.Invoke();
    }
}
