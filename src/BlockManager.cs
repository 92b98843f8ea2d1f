/*
 * Builds the open tile from a prefab copy for every non-empty block, places each copy on an
 * isometric grid, and restores the saved drawn state. The block list is then handed to
 * BlockSelector. Pressing or clicking a block first raises the matching public event and then
 * tries to draw the block. A successful draw saves through GameManager and refreshes the selector
 * and progress bar. Finishing the block's height layer adds a star. ShowTile always calls HideTile
 * first, so only one tile's blocks exist at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using Assets.Game.Scripts.Data;
using Assets.Scripts;
using ColorGarden.TileBuilder;
using Game.ElroTec.Scripts.Common;
using Game.ElroTec.Scripts.EtoE2Migration;
using Game.Scripts.Model;
using Game.Scripts.UI;
using UnityEngine;
using Zenject;

/// <summary>
/// Shows the open tile block by block and draws the blocks of the selected kind the player
/// presses; a completed height layer earns a star.
/// </summary>
public class BlockManager : MonoSingleton<BlockManager>
{
    /// <summary>
    /// x moves a block right and up, z moves it right and down, and each y step moves it up by two
    /// rows. For example, (1,2,0) goes to ((1+0)*128, (1-0+2*2)*74) = (128, 370).
    /// </summary>
    private const float BlockDeltaX = 128f, BlockDeltaY = 74f;
    private const int StarsPerLayer = 1;

    [Inject] private IGameModel _gameModel;
    [Inject] private IUserModel _userModel;
    [Inject] private ITileProgressView _tileProgressView;
    [Inject] private BlockSelector _blockSelector;

    [SerializeField] private BlocksLib _blocksLib;
    [SerializeField] private TileBlockView _blockPrefab;
    [SerializeField] private Transform _blocksContainer;

    /// <summary>
    /// Holds exactly the blocks of the shown tile. Progress and layer checks count only these, so
    /// empty cells never count.
    /// </summary>
    private readonly List<TileBlockView> _blocks = new List<TileBlockView>();
    private TileData _tileData;

    public event Action<DraggbleObject> BlockPointerDown;
    public event Action<DraggbleObject> BlockClicked;

    public IEnumerable<BlockMetaData> BlocksMetadata => _blocksLib.BlockList;
    public IEnumerable<TileBlockView> Blocks => _blocks;

    protected override void InternalInit()
    {
    }

    /// <summary>
    /// Dropping subscribers stops outside listeners from being called or held after the singleton
    /// is destroyed.
    /// </summary>
    protected override void InternalOnDestroy()
    {
        BlockPointerDown = null;
        BlockClicked = null;
    }

    public void ShowTile(TileData tileData, ColorGarden.TileState tileState)
    {
        // Clears any previous tile's blocks and buttons before building, so repeated calls do not
        // stack tiles.
        HideTile();
        _tileData = tileData;
        for (var x = 0; x < tileData.Width; x++)
        {
            for (var y = 0; y < tileData.Height; y++)
            {
                for (var z = 0; z < tileData.Depth; z++)
                {
                    var blockId = tileData.GetBlockId(x, y, z);
                    // An empty cell gets no object at all, so a layer made only of empty cells has
                    // no blocks to check.
                    if (blockId == BlockMetaData.Empty.Id)
                    {
                        continue;
                    }

                    var coord = new Vector3Int(x, y, z);
                    var block = Instantiate(_blockPrefab, _blocksContainer);
                    block.name = $"Block_{x}_{y}_{z}";
                    block.SetBlock(coord, blockId);
                    // The saved tile state decides whether the block appears already drawn.
                    block.SetDrawn(tileState.ContainsBlock(coord));
                    block.transform.localPosition = new Vector3((x + z) * BlockDeltaX, (x - z + y * 2) * BlockDeltaY);
                    block.PointerDown += OnBlockPointerDown;
                    block.Clicked += OnBlockClicked;
                    _blocks.Add(block);
                }
            }
        }

        // The selector's buttons are built from the finished list, so they reflect only the blocks
        // that exist.
        _blockSelector.ShowButtons(_blocks);
        _tileProgressView.AddStars(tileState.EarnedStars);
        UpdateProgress();
    }

    public void HideTile()
    {
        foreach (var block in _blocks)
        {
            Destroy(block.gameObject);
        }

        _blocks.Clear();
        _blockSelector.ClearButtons();
    }

    private void OnBlockPointerDown(DraggbleObject block)
    {
        BlockPointerDown?.Invoke(block);
        // Only TileBlockView instances subscribe to this handler, so the cast holds. Pointer-down
        // and click both try to draw, but the second attempt stops at the IsDrawn guard.
        TryDrawBlock((TileBlockView) block);
    }

    private void OnBlockClicked(DraggbleObject block)
    {
        BlockClicked?.Invoke(block);
        TryDrawBlock((TileBlockView) block);
    }

    /// <summary>
    /// Only a block of the selected kind not drawn yet is drawn. Completing a layer earns its star
    /// and lets the tile's coins harvest; completing the top layer completes the decorations.
    /// </summary>
    private void TryDrawBlock(TileBlockView block)
    {
        // A block already drawn, or of a kind other than the selected one, leaves everything
        // unchanged.
        if (block.IsDrawn || block.Id != _blockSelector.SelectedBlockId)
        {
            return;
        }

        var tileState = _gameModel.CurrentLevelState;
        block.SetDrawn(true);
        // The completed layers are counted after SetDrawn, so they already include this block.
        GameManager.instance.SaveBlockState(tileState, block, CountCompletedLayers());
        _blockSelector.UpdateButtons();

        // Only the layer of the drawn block is checked, so at most one star is earned per draw.
        if (IsLayerComplete(block.Coord.y))
        {
            GameLogic.instance.TriggerStarsPrizeReach(StarsPerLayer, block);
            tileState.EarnedStars += StarsPerLayer;
            _userModel.AddStars(StarsPerLayer);
            _tileProgressView.AddStars(tileState.EarnedStars, true);
        }
        else
        {
            _gameModel.SaveUserData();
        }

        UpdateProgress();
        if (tileState.AllLevelsCompleted(_tileData.Height))
        {
            GameLogic.instance.TriggerDecorationsComplete();
        }
    }

    private void UpdateProgress()
    {
        // Drawn blocks divided by all blocks. For example, 3 of 12 gives 0.25, and a tile with no
        // blocks counts as 1.
        _tileProgressView.SetStarsProgress(_blocks.Count == 0 ? 1f : (float) _blocks.Count(block => block.IsDrawn) / _blocks.Count);
    }

    private bool IsLayerComplete(int layer)
    {
        // All returns true for a layer with no blocks, so such a layer counts as complete.
        return _blocks.Where(block => block.Coord.y == layer).All(block => block.IsDrawn);
    }

    /// <summary>
    /// Complete layers counted up from the ground; a layer without blocks counts as complete.
    /// </summary>
    private int CountCompletedLayers()
    {
        // Stops at the first incomplete layer from the ground up. If layers 0 and 2 are complete
        // but 1 is not, the result is 1.
        var layers = 0;
        while (layers < _tileData.Height && IsLayerComplete(layers))
        {
            layers++;
        }

        return layers;
    }
}
