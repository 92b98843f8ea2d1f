/*
 * Renders isometric block tiles and whole maps into RenderTextures by drawing cached block sprites
 * with Graphics.DrawTexture, and maps texture pixels back to block coordinates. BakeBlockTextures
 * must run first, because it fills the static id-to-texture cache and the two grayscale materials
 * that the draw methods read. ClearBake empties them again. Every render wraps its draws in
 * BeginTileRendering and EndTileRendering. Tile renders also read the static currentTileState that
 * GenerateTileTexture sets, and use it to pick a material for each block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using Assets.Game.Scripts.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Game.ElroTec.LevelEditor2.Scripts
{
    public static class TileRenderer
    {
        /// <summary>
        /// Texture variants for one block, with each variant's pixel width and height stored at the
        /// same index.
        /// </summary>
        private class BlockTextureData
        {
            public readonly Texture2D[] Textures;
            public readonly int[] Width;
            public readonly int[] Height;

            public BlockTextureData(int textureCount)
            {
                Textures = new Texture2D[textureCount];
                Width = new int[textureCount];
                Height = new int[textureCount];
            }
        }

        /// <summary>
        /// A sprite's base footprint is 256 by 296 pixels. Neighbouring cells are 128 pixels apart
        /// horizontally and 74 vertically, and each height layer adds 2 * 74.
        /// </summary>
        private const int BlockWidth = 256, BlockHeight = 296, BlockDeltaX = 128, BlockDeltaY = 74;

        private static Material GrayScaleMaterialOn, GrayScaleMaterialOff;
        /// <summary>
        /// GenerateTileTexture sets this and CheckBlocAlreadyExist reads it during the same render,
        /// so it must be assigned before DrawTileTexture runs.
        /// </summary>
        private static ColorGarden.TileState currentTileState = null;
        
        private static readonly Dictionary<int, BlockTextureData> BakedTextureData = new Dictionary<int, BlockTextureData>();

        /// <summary>
        /// Scales y by the constant and then rotates 45 degrees about z. It maps isometric pixel
        /// positions onto an axis-aligned grid.
        /// </summary>
        private static readonly Matrix4x4 CoordinateTranslationMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, 45), new Vector3(1, 1.7331022f, 1));
        /// <summary>
        /// This is the transformed y of one cell step (128, 74). Scaling gives about (128, 128.25),
        /// and rotating gives roughly 181.2. It serves as the grid cell size when converting pixels
        /// to blocks.
        /// </summary>
        private static readonly float TopDownIsometricTileSquareSize;

        private const float EmptyBlockAlphaMultiplier = 0.4f;
        public static readonly Texture2D EmptyBlockTexture;

        static TileRenderer()
        {
            var emptyBlockTextureAsset = Resources.Load<Texture2D>("Empty Block");
            EmptyBlockTexture = new Texture2D(emptyBlockTextureAsset.width, emptyBlockTextureAsset.height, emptyBlockTextureAsset.format, false); 

            var editedEmptyBlockPixels = emptyBlockTextureAsset.GetPixels32();

            for (int i = 0; i < editedEmptyBlockPixels.Length; i++)
            {
                var pixel = editedEmptyBlockPixels[i];
                // Only visible pixels are faded by 0.4, so alpha 255 becomes 102 and alpha 100
                // becomes 40. Fully transparent pixels stay at 0.
                if (pixel.a == 0)
                    continue;

                pixel.a = (byte) (pixel.a * EmptyBlockAlphaMultiplier);
                editedEmptyBlockPixels[i] = pixel;
            }
            EmptyBlockTexture.SetPixels32(editedEmptyBlockPixels);
            EmptyBlockTexture.Apply();

            var pixelPerBlock = new Vector2(BlockDeltaX, BlockDeltaY);
            pixelPerBlock = CoordinateTranslationMatrix.MultiplyPoint3x4(pixelPerBlock);
            TopDownIsometricTileSquareSize = pixelPerBlock.y;
        }

        /// <summary>
        /// Rotates the pixel into grid space and shifts it back a quarter cell per unit of width
        /// minus depth. It then shifts one cell per layer, counted down from the top layer. Floor
        /// division by the cell size gives a grid column and row. The column becomes block z and
        /// the negated row becomes block x, and x is then mirrored as totalBlockSize.x - 1 - x.
        /// </summary>
        public static Vector3Int TranslateTexturePixelToBlockCoordinate(Vector2Int pixel, Vector3Int totalBlockSize, int heightLayer = 0)
        {
            var position = CoordinateTranslationMatrix.MultiplyPoint3x4(new Vector3(pixel.x, pixel.y, 0));
            var columnHeight = totalBlockSize.x - totalBlockSize.z;
            position += -new Vector3(TopDownIsometricTileSquareSize / 4 * columnHeight, TopDownIsometricTileSquareSize / 4 * columnHeight);
            var reversedHeight = totalBlockSize.y - heightLayer - 1;
            position.x -= reversedHeight * TopDownIsometricTileSquareSize;
            position.y += reversedHeight * TopDownIsometricTileSquareSize;
            position.x = Mathf.Floor(position.x / TopDownIsometricTileSquareSize);
            position.z = Mathf.Floor(position.y / -TopDownIsometricTileSquareSize);

            var blockPosition = new Vector3Int((int) position.z, heightLayer, (int) position.x);
            blockPosition.x = totalBlockSize.x - 1 - blockPosition.x;
            return blockPosition;
        }
        
        /// <summary>
        /// For a tile of width 2, depth 2 and height 3 at scale 1, this gives (2+2)*128 = 512 by
        /// (2+2+3*2)*74 = 740. Both values are truncated to int.
        /// </summary>
        private static Vector2Int GetTilePixelDimensions(TileData tileData, float scale)
        {
            // Get needed width
            var width = (tileData.Width + tileData.Depth) * BlockDeltaX * scale;

            // Get needed height
            var height = (tileData.Width + tileData.Depth + tileData.Height * 2) * BlockDeltaY * scale;

            return new Vector2Int((int) width, (int) height);
        }

        /// <summary>
        /// The size counts every tile's blocks across width and depth, but adds the vertical extra
        /// for only one tile's TileBlockHeight. Tiles are drawn with x descending and z ascending,
        /// so later draws cover overlapping parts of earlier ones.
        /// </summary>
        public static RenderTexture GenerateMapTexture(MapData mapData, out Vector2Int resultingDimensions, float scale = 1f)
        {
            // Get needed width
            var width = ((mapData.Width * mapData.TileBlockWidth) + (mapData.Depth * mapData.TileBlockDepth)) * BlockDeltaX * scale;

            // Get needed height
            var height = ((mapData.Width * mapData.TileBlockWidth) + (mapData.Depth * mapData.TileBlockDepth) + (mapData.TileBlockHeight * 2)) * BlockDeltaY * scale;

            resultingDimensions = new Vector2Int((int) width, (int) height);
            
            var renderTexture = new RenderTexture(resultingDimensions.x, resultingDimensions.y, 24);
            BeginTileRendering(renderTexture, resultingDimensions, scale);

            for (var x = mapData.Width - 1; x >= 0; x--)
            {
                for (var z = 0; z < mapData.Depth; z++)
                {
                    var invertedZ = mapData.Depth - z - 1;
                    // The tile's z index is inverted for the vertical shift, so tiles with smaller
                    // z land higher on the texture.
                    DrawMapTexture(mapData.GetTile(x, z), resultingDimensions, x * mapData.TileBlockWidth, z * mapData.TileBlockDepth, invertedZ * mapData.TileBlockDepth, scale);
                }
            }

            EndTileRendering();
            return renderTexture;
        }

        /// <summary>
        /// Renders one tile into a new texture with a 24-bit depth buffer and stores state for the
        /// already-drawn check. A null heightLayer draws every layer.
        /// </summary>
        public static RenderTexture GenerateTileTexture(ColorGarden.TileState state, TileData tileData, out Vector2Int resultingDimensions, int? heightLayer = null, Vector3Int? mouseBlock = null, float scale = 1f)
        {
            currentTileState = state;
            resultingDimensions = GetTilePixelDimensions(tileData, scale);
            var renderTexture = new RenderTexture(resultingDimensions.x, resultingDimensions.y, 24);
            renderTexture.Create();
            BeginTileRendering(renderTexture, resultingDimensions, scale);
            DrawTileTexture(tileData, resultingDimensions, mouseBlock, heightLayer, scale);
            EndTileRendering();
            return renderTexture;
        }

        /// <summary>
        /// Draws in painter's order: x descending, z ascending, y ascending. Each later block lands
        /// lower on the texture or higher in its stack, so it overdraws the blocks behind it.
        /// </summary>
        private static void DrawTileTexture(TileData tileData, Vector2Int dimensions, Vector3Int? mouseBlock, int? heightLayer, float scale)
        {
            var heightBounds = heightLayer.HasValue ? heightLayer.Value : tileData.Height - 1;

            var minHeight = 0;
            for (var x = tileData.Width - 1; x >= 0; x--)
            {
                for (var z = 0; z < tileData.Depth; z++)
                {
                    for (var y = minHeight; y <= heightBounds; y++)
                    {
                        var alreadyPlaced = CheckBlocAlreadyExist(x, y, z);
                        // Blocks missing from the state's drawn list are drawn only on layers 0
                        // and 1. Listed blocks are drawn on every layer up to the bound, using
                        // GrayScaleMaterialOff; the rest use GrayScaleMaterialOn.
                        if (!alreadyPlaced && y > 1) continue;
                        var material = alreadyPlaced ? GrayScaleMaterialOff : GrayScaleMaterialOn;
                        var blockId = tileData.GetBlockId(x, y, z);
                        if (blockId == BlockMetaData.Empty.Id || !BakedTextureData.TryGetValue(blockId, out var blockTextureData))
                            continue;

                        DrawBlock(x, y, z, tileData, dimensions, blockTextureData, scale, material);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search of the drawn list that matches all three coordinates. It runs once per
        /// visited block.
        /// </summary>
        private static bool CheckBlocAlreadyExist(int x, int y, int z)
        {
            return currentTileState.BlocksAlreadyDrawn
                .FirstOrDefault(c => c.x == x && c.y == y && c.z == z) != null;
        }

        /// <summary>
        /// Draws one randomly chosen variant, so re-renders can differ. Example: a tile of depth 2
        /// and height 3 (740 pixels tall) and block (1, 0, 0), with zero offsets and a 256 by 296
        /// sprite. Then x = 1*128 = 128, and the raw y = (1+2-0-1)*74 = 148 is flipped to 740 - 296
        /// - 148 = 296, because y = 0 is at the top.
        /// </summary>
        private static void DrawBlock(int x, int y, int z, TileData tileData, Vector2Int dimensions, BlockTextureData blockData, float scale, Material mat = null)
        {
            var textureIndex = Random.Range(0, blockData.Textures.Length);
            var blockTex = blockData.Textures[textureIndex];
            var blockHeight = blockData.Height[textureIndex];
            var fullBlockWidth = blockData.Width[textureIndex];
            var blockOffset = tileData.GetBlock(x, y, z);

            var calcOffsetX = blockOffset.XOffset;
            var calcOffsetY = blockOffset.YOffset;

            // Sprites wider than 256 pixels shift left by half the extra width so they stay
            // centred on the cell.
            var expandBlockDelta = fullBlockWidth - BlockWidth;

            var finalX = (x + z) * BlockDeltaX + calcOffsetX  - expandBlockDelta * .5f;

            var finalY = (x + tileData.Depth - z - 1 + y * 2) * BlockDeltaY + calcOffsetY;
            // Dividing by scale keeps the flip in unscaled units, since the modelview from
            // BeginTileRendering scales every rect.
            finalY = dimensions.y / scale - blockHeight - finalY;

            Graphics.DrawTexture(new Rect(finalX, finalY, fullBlockWidth, blockHeight), blockTex, mat);
        }

        /// <summary>
        /// Uses the same placement as DrawBlock, with the tile's block offsets added. It draws
        /// every layer without a material and skips null blocks, empty blocks and unbaked ids.
        /// </summary>
        private static void DrawMapTexture(TileData tileData, Vector2Int dimensions, int blockOffsetX, int blockOffsetY, int tileHeightOffset, float scale)
        {
            // Get the bounds for each block
            var heightBounds = tileData.Height - 1;
            var minHeight = 0;

            for (var x = tileData.Width - 1; x >= 0; x--)
            {
                for (var z = 0; z < tileData.Depth; z++)
                {
                    for (var y = minHeight; y <= heightBounds; y++)
                    {
                        var blockPosition = tileData.GetBlock(x, y, z);

                        if (blockPosition == null)
                            continue;
                
                        var blockIndex = blockPosition.Id;
                        var blockHeight = BlockHeight;
                        var fullBlockWidth = BlockWidth;
                        if (blockIndex != BlockMetaData.Empty.Id)
                        {
                            if (BakedTextureData.TryGetValue(blockIndex, out var blockTextureData))
                            {
                                var textureIndex = Random.Range(0, blockTextureData.Textures.Length);
                                var blockTex = blockTextureData.Textures[textureIndex];
                                blockHeight = blockTextureData.Height[textureIndex];
                                fullBlockWidth = blockTextureData.Width[textureIndex];
                                var finalxPos = (x + blockOffsetX + z + blockOffsetY) * BlockDeltaX + blockPosition.XOffset;
                                var finalyPos = (x + blockOffsetX + tileHeightOffset + tileData.Depth - z - 1 + y * 2) * BlockDeltaY + blockPosition.YOffset;
                                // As in DrawBlock, dimensions are divided by scale because the
                                // modelview already scales by it.
                                finalyPos = dimensions.y / scale - blockHeight - finalyPos;
                                Graphics.DrawTexture(new Rect(finalxPos, finalyPos, fullBlockWidth, blockHeight), blockTex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must follow BeginTileRendering: it pops the pushed matrix and unbinds the target.
        /// </summary>
        private static void EndTileRendering()
        {
            GL.PopMatrix();
            RenderTexture.active = null;
        }

        /// <summary>
        /// Binds the target and clears its colour, but not its depth, to transparent. It then sets
        /// a pixel matrix with (0,0) at the top-left, and the extra scale lets draw code work in
        /// unscaled block pixels.
        /// </summary>
        private static void BeginTileRendering(RenderTexture texture, Vector2Int dimensions, float scale = 1f)
        {
            RenderTexture.active = texture;
            GL.Clear(false, true, Color.clear);

            GL.PushMatrix();

            GL.LoadPixelMatrix(0, dimensions.x, dimensions.y, 0);

            GL.modelview *= Matrix4x4.Scale(Vector3.one * scale);
        }

        /// <summary>
        /// Copies only the block ids into a fresh tile of the same size and renders all layers at
        /// scale 0.3. For example, a 512 by 740 tile becomes 153 by 222.
        /// </summary>
        public static RenderTexture GenerateTileTexture(ColorGarden.TileState state, TileData data)
        {
            var tempData = TileData.GenerateNewTile(data.Width, data.Depth, data.Height, 1);

            for (var x = 0; x < data.Width; x++)
            {
                for (var y = 0; y < data.Height; y++)
                {
                    for (var z = 0; z < data.Depth; z++)
                    {
                        var block = data.GetBlock(x, y, z);
                        tempData.SetBlockId(block.Id, x, y, z);
                    }
                }
            }

            return GenerateTileTexture(state, tempData, out _, scale: 0.3f);
        }

        private static bool _isBaked;
        /// <summary>
        /// Does nothing once baked or when blocks is null. For each id in usedBlockIds that matches
        /// a block and is not cached yet, it caches every variant. A variant that fails to load is
        /// logged, and its slot keeps a null texture and zero size.
        /// </summary>
        public static void BakeBlockTextures(Material grayScaleMaterialOn, Material grayScaleMaterialOff, List<BlockMetaData> blocks = null, IEnumerable<int> usedBlockIds = null)
        {
            if (_isBaked || blocks == null) return;
            GrayScaleMaterialOn = grayScaleMaterialOn;
            GrayScaleMaterialOff = grayScaleMaterialOff;
            BlockTextureData blockTextureData = null;

            foreach (var blockId in usedBlockIds)
            {
                if (BakedTextureData.ContainsKey(blockId)) continue;
                var block = blocks.FirstOrDefault(data => data.Id == blockId);
                if (block == null)
                    continue;

                blockTextureData = new BlockTextureData(block.ImageFileNamesJSON.Count);

                BakedTextureData.Add(block.Id, blockTextureData);
                for (var i = 0; i < block.ImageFileNamesJSON.Count; i++)
                {
                    var tex = block.GetTextureAt(i);
                    if (tex == null)
                    {
                        Debug.Log("MISSED:" + block.ImageFileNamesJSON[i]);
                        continue;
                    }

                    blockTextureData.Textures[i] = tex;
                    blockTextureData.Width[i] = tex.width;
                    blockTextureData.Height[i] = tex.height;
                }
            }

            _isBaked = true;
        }

        /// <summary>
        /// Unloads every cached texture and clears the cache and materials. It then forces a
        /// garbage collection and unloads unused assets, so the next BakeBlockTextures call bakes
        /// again.
        /// </summary>
        public static void ClearBake()
        {
            _isBaked = false;
            GrayScaleMaterialOff = null;
            GrayScaleMaterialOn = null;
            foreach (var baked in BakedTextureData.Values)
            {
                foreach (var texture in baked.Textures)
                {
                    Resources.UnloadAsset(texture);
                }
            }
            BakedTextureData.Clear();
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }
}
