/*
 * Lays out the tile views of a MapData grid on a diamond-shaped layout, each with a texture
 * generated from the tile's saved state and data, a flag for whether all its levels are completed,
 * and a VIP lock. LoadMap runs as a coroutine: it clears old tiles, bakes block textures through
 * TileMapDrawer, creates the tiles, updates harvesting pins, then waits one frame and raises
 * MapLoaded. Clicks on tiles are re-raised as TileClicked, and tile state is looked up for the map
 * GameLogic reports as current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Game.ElroTec.LevelEditor2.Scripts;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using Assets.Scripts;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Model;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using Zenject;

/// <summary>
/// Builds the world map: one tile view per tile of the map, showing the tile as drawn so far.
/// </summary>
public class TileManager : MonoSingleton<TileManager>, ITileManager
{
    private const float TileDeltaX = 128f, TileDeltaY = 74f;

    [Inject] private IGameModel _gameModel;
    [Inject] private IUserModel _userModel;

    [SerializeField] private TileView _tilePrefab;
    [SerializeField] private Transform _tilesContainer;
    [SerializeField] private Material _grayScaleMaterialOn;
    [SerializeField] private Material _grayScaleMaterialOff;

    /// <summary>
    /// Built tiles in creation order, emptied and refilled by each LoadMap.
    /// </summary>
    private readonly List<TileView> _tiles = new List<TileView>();

    public event Action MapLoaded;
    public event Action<DraggbleObject> TileClicked;

    protected override void InternalInit()
    {
    }

    protected override void InternalOnDestroy()
    {
        // Clears what TileRenderer baked, the counterpart of the bake LoadMap starts through
        // TileMapDrawer.
        TileRenderer.ClearBake();
    }

    /// <summary>
    /// MapLoaded is raised a frame after the tiles are built, so every Start has run by then;
    /// animated builds one tile per frame.
    /// </summary>
    public IEnumerator LoadMap(MapData mapData, bool animated)
    {
        // Destroys the previous map's tiles first, so a reload replaces tiles rather than adding
        // to them.
        ClearTiles();
        TileMapDrawer.BakeBlockTextures(_grayScaleMaterialOn, _grayScaleMaterialOff);
        var mapId = GameLogic.instance.GameModel.CurrentMapDescription.id;
        for (var x = 0; x < mapData.Width; x++)
        {
            for (var z = 0; z < mapData.Depth; z++)
            {
                var tileData = mapData.GetTile(x, z);
                var tileState = _gameModel.GetTileState(mapId, x, z);
                var tile = Instantiate(_tilePrefab, _tilesContainer);
                tile.name = $"Tile_{x}_{z}";
                tile.SetPlacement(x, z);
                tile.IsCompletedLevel = tileState.AllLevelsCompleted(tileData.Height);
                // The lock appears only on VIP tiles that are not completed while the user has no
                // subscription.
                tile.SetVIPState(tileData.IsVIP && !_userModel.IsVIPSubscribed && !tile.IsCompletedLevel);
                tile.tileTexture.texture = TileRenderer.GenerateTileTexture(tileState, tileData);
                // With block width and depth 1, tile (2,1) lands at (384, 74) and tile (1,2) at
                // (384, -74).
                tile.transform.localPosition = new Vector3((x + z) * mapData.TileBlockWidth * TileDeltaX,
                    (x - z) * mapData.TileBlockDepth * TileDeltaY);
                tile.Clicked += OnTileClicked;
                _tiles.Add(tile);
                if (animated)
                {
                    yield return null;
                }
            }
        }

        CheckHarvestingPins();
        yield return null;

        MapLoaded?.Invoke();
    }

    private void ClearTiles()
    {
        foreach (var tile in _tiles)
        {
            Destroy(tile.gameObject);
        }

        _tiles.Clear();
    }

    private void OnTileClicked(DraggbleObject tile)
    {
        TileClicked?.Invoke(tile);
    }

    /// <summary>
    /// A tile's pin shows while its harvested coins wait to be collected.
    /// </summary>
    public void CheckHarvestingPins()
    {
        // Read once for all tiles, so every pin uses the same readiness value.
        var isReadyToCollect = TopPanelView.instance.IsCoinsBonusReadyToCollect;
        foreach (var tile in _tiles)
        {
            tile.SetHarvestingPinInfoVisible(isReadyToCollect && GetTileState(tile).StarsHarvestingAmount > 0);
        }
    }

    public void AnimateAllHarvestingCoins()
    {
        foreach (var tile in _tiles)
        {
            if (GetTileState(tile).StarsHarvestingAmount > 0)
            {
                GenericAnimations.ScaleBump(tile.HarvestingCoinIcon, 1.5f, 0.5f);
            }
        }
    }

    private ColorGarden.TileState GetTileState(TileView tile)
    {
        // Looks the state up for the current map by the grid placement LoadMap gave the tile.
        return _gameModel.GetTileState(GameLogic.instance.GameModel.CurrentMapDescription.id, tile.Placement);
    }
}
