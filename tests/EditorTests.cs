/*
 * Tests the level editor's data and drawing along with several game utilities. These cover maps
 * and tiles and their JSON round trip, the block metadata container, and the builder that counts
 * blocks per layer. They also cover isometric tile and map textures drawn from baked block
 * textures, static initializers run again in a fresh load context, config loading, recommended
 * stars, shortened amounts and localization. Debug messages are gathered into _log, which tests
 * read to check warnings or to parse the builder's JSON output. Baked textures, system language,
 * data path and the localization singleton are global, so the constructor and Dispose clear or
 * restore them around each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Assets.Core.HyperEngine.Scripts.Engine.Config;
using Assets.Game.ElroTec.LevelEditor2.Scripts;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Data;
using Assets.Game.ElroTec.LevelEditor2.Scripts.Types;
using Assets.Game.Scripts.Data;
using ColorGarden.JsonBuilder;
using Game.ElroTec.Scripts.EtoE2Migration;
using Game.Scripts.Game.RecommendLevel;
using Game.Scripts.Utilities;
using JellyTools.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace ColorGarden.Tests
{
    public class EditorTests : GameTest
    {
        private readonly List<string> _log = new List<string>();
        /// <summary>
        /// Materials handed to every bake; which of the two a draw carries is checked in the tile
        /// texture test.
        /// </summary>
        private readonly Material _on = new Material(), _off = new Material();
        private readonly string _dataPath = Application.persistentDataPath;

        /// <summary>
        /// Subscribing here captures log lines from the whole test. Clearing drops bakes left by an
        /// earlier test, since a bake holds until it is cleared.
        /// </summary>
        public EditorTests()
        {
            Debug.Logged += OnLogged;
            TileRenderer.ClearBake();
        }

        private void OnLogged(string type, string text) => _log.Add(text);

        public override void Dispose()
        {
            Debug.Logged -= OnLogged;
            TileRenderer.ClearBake();
            Application.systemLanguage = SystemLanguage.English;
            Application.persistentDataPath = _dataPath;
            LocalizationManager.instance = null;
            base.Dispose();
        }

        /// <summary>
        /// Blocks default to the Blocks/Block image, a resource the bake finds and whose texture is
        /// named Block; another image name lets a test use a missing one.
        /// </summary>
        private static BlockMetaData Block(int id, string name, BlockCategoryType category = default, string image = "Blocks/Block") =>
            new BlockMetaData(id) { Name = name, Category = category, ImageFileNames = { image } };

        /// <summary>
        /// Builds a container with the given blocks, makes it the drawer's container, and bakes
        /// their textures with both materials. A later bake has no effect until
        /// TileRenderer.ClearBake.
        /// </summary>
        private void Bake(params BlockMetaData[] blocks)
        {
            var container = BlocksMetaDataContainer.CreateNew();
            Array.ForEach(blocks, container.AddBlock);
            TileMapDrawer.SetBlockContainer(container);
            TileMapDrawer.BakeBlockTextures(_on, _off);
        }

        /// <summary>
        /// Parses space-separated single-digit triples, so "201" becomes (2, 0, 1); coordinates
        /// above 9 cannot be written.
        /// </summary>
        private static Vector3Int[] Blocks(string xyz) => xyz.Split(' ').Select(t => new Vector3Int(t[0] - '0', t[1] - '0', t[2] - '0')).ToArray();

        /// <summary>
        /// Requires one draw per expected block, in that order, by turning each draw's rect back
        /// into a block coordinate with TileRenderer.TranslateTexturePixelToBlockCoordinate. The x
        /// is shifted by 128 - (size.x + size.z) * 64, which is -192 for size (3, 3, 2), and y is
        /// negated and lowered by 74. Both corners of every rect then go through its modelview, and
        /// their rounded bounding box must be exactly 0, 0, width, height, so the drawings fill the
        /// texture edge to edge.
        /// </summary>
        private static void AssertDraws(RenderTexture texture, Vector3Int size, Vector3Int[] blocks)
        {
            var draws = texture.Draws;
            Assert.Equal(blocks.Length, draws.Count);
            Assert.Equal(blocks, blocks.Select((block, i) => TileRenderer.TranslateTexturePixelToBlockCoordinate(
                new Vector2Int((int)draws[i].rect.x + 128 - (size.x + size.z) * 64, -(int)draws[i].rect.y - 74), size, block.y)));
            var corners = draws.SelectMany(d => new[] { new Vector3(d.rect.x, d.rect.y), new Vector3(d.rect.x + d.rect.width, d.rect.y + d.rect.height) }
                .Select(d.modelview.MultiplyPoint3x4)).ToList();
            Assert.Equal(new[] { 0, 0, texture.width, texture.height },
                new[] { corners.Min(c => c.x), corners.Min(c => c.y), corners.Max(c => c.x), corners.Max(c => c.y) }.Select(Mathf.RoundToInt));
        }

        [Fact]
        public void MapGeneratesTilesFindsThemByBlockAndRoundTripsThroughJson()
        {
            // Three by two tiles, each 4 wide, 5 deep and 3 high with fill id 7, give 12 by 10
            // blocks. Block (11, 9) falls in tile (2, 1), since 11/4 = 2 and 9/5 = 1, and block
            // (4, 4) falls in tile (1, 0).
            var map = MapData.GenerateNewMap("Test", 3, 2, 4, 5, 3, 7);
            var tile = map.GetTile(2, 1);
            Assert.Equal((12, 10, 4, 5, 3), (map.TotalBlockWidth, map.TotalBlockDepth, tile.Width, tile.Depth, tile.Height));
            Assert.Same(tile, map.GetTileByBlockCoordinate(11, 9));
            Assert.Same(map.GetTile(1, 0), map.GetTileByBlockCoordinate(4, 4));
            tile.SetBlockId(9, new Vector3Int(1, 2, 3));
            // Each of the 60 cells (4·5·3) is a distinct object. Twenty cells, as many as one 4 by
            // 5 layer, hold the fill id 7, the cell just set holds 9, and the other 39 are empty.
            var cells = tile._blocks.Cast<BlockPlacementData>();
            Assert.Equal((60, 20, 39, 9), (cells.Distinct().Count(), cells.Count(c => c.Id == 7), cells.Count(c => c.Id == 0), tile.GetBlockId(new Vector3Int(1, 2, 3))));

            var json = JsonUtil.Serialize(map);
            var copy = JsonUtil.Deserialize<MapData>(json);
            // Serializing the copy again must give the same text, so the round trip loses and
            // reorders nothing.
            Assert.Equal((9, json), (copy.GetTile(2, 1).GetBlockId(1, 2, 3), JsonUtil.Serialize(copy)));
        }

        [Fact]
        public void BlockContainerIssuesIdsRefusesDuplicatesAndFindsBlocks()
        {
            var container = BlocksMetaDataContainer.CreateNew();
            BlockMetaData grass = Block(1, "Grass"), bush = Block(4, "Bush", BlockCategoryType.Plants);
            Array.ForEach(new[] { grass, bush, Block(7, "Tall Grass", BlockCategoryType.Plants) }, container.AddBlock);
            container = JsonUtil.Deserialize<BlocksMetaDataContainer>(JsonUtil.Serialize(container));
            // After the JSON round trip the container still issues ids past its highest, 7, and
            // each call advances: 8, then 9.
            Assert.Equal((8, 9), (container.CreateNewBlockMetaData().Id, container.CreateNewBlockMetaData().Id));

            // A block whose id is taken is refused and logged, and the existing Bush stays.
            container.AddBlock(Block(4, "Copy"));
            Assert.Equal("Bush", container.GetBlockById(4).Name);
            Assert.StartsWith("Attempted to add new tile with ID 4,", _log.Last());
            // The name search returns Tall Grass as well as Grass.
            Assert.Equal(new[] { 1, 7 }, container.GetAllBlocksByName("Grass").Select(b => b.Id));
            Assert.Equal(new[] { 4, 7 }, container.GetAllBlocksByCategory(BlockCategoryType.Plants).Select(b => b.Id).OrderBy(id => id));
            // The second argument is a block to leave out, so "Bush" counts as in use unless the
            // block checked is Bush itself.
            Assert.Equal((true, true, false), (container.IsTileNameInUse("Bush", null), container.IsTileNameInUse("Bush", grass), container.IsTileNameInUse("Bush", bush)));

            // Removing id 7 twice leaves two blocks; the second call only logs.
            container.RemoveBlock(7);
            container.RemoveBlock(7);
            Assert.Equal((null, 2), (container.GetBlockById(7), container.GetAllBlocks().Length));
            Assert.StartsWith("Attempted to delete tile ID 7,", _log.Last());
        }

        [Fact]
        public void BuildJsonCountsEachLayersBlocksByNameFromTheDeserializedLib()
        {
            // These are 2 by 2 tiles of 2 by 2 by 3 blocks with no fill id. The counts below show
            // each tile's bottom layer holding Grass, 4 per tile and 16 for the map. Id 9, set
            // below, has no entry in the lib and appears in no count.
            var map = MapData.GenerateNewMap("Test", 2, 2, 2, 2, 3);
            map.GetTile(0, 1).SetBlockId(2, 0, 1, 1);
            map.GetTile(0, 1).SetBlockId(2, 1, 1, 1);
            map.GetTile(1, 0).SetBlockId(3, 1, 2, 0);
            map.GetTile(1, 0).SetBlockId(9, 0, 2, 0);
            var lib = ScriptableObject.CreateInstance<BlocksLib>();
            // The JSON is single-quoted, which Newtonsoft reads; running the "Deserialize" context
            // menu fills BlockList from it.
            lib.FromJson = new TextAsset("{'_blocks':{'1':{'Id':1,'Name':'Grass'},'2':{'Id':2,'Name':'Bush'},'3':{'Id':3,'Name':'Tree'}}}");
            EngineHost.InvokeContextMenu(lib, "Deserialize");
            Assert.Equal(new[] { "Grass", "Bush", "Tree" }, lib.BlockList.Select(b => b.Name));

            var builder = new GameObject("Builder").AddComponent<JsonBlocksBuilder>();
            builder._mapToBuild = new TextAsset(JsonUtil.Serialize(map));
            builder._blocksLib = lib;
            // The builder writes its result to the log, so the last logged line is parsed as its
            // output.
            EngineHost.InvokeContextMenu(builder, "Build Json");

            var output = JObject.Parse(_log.Last());
            // Each layer becomes its number followed by its block counts as compact JSON, e.g.
            // 2{"Bush":2}.
            string Layers(JToken layers) => string.Join(" ", layers.Select(layer => layer["Layer"] + layer["Blocks"].ToString(Formatting.None)));
            Assert.Equal("1{\"Grass\":16} 2{\"Bush\":2} 3{\"Tree\":1}", Layers(output["AllBlocksForMap1"]));
            // In the per-tile list the second entry is tile (0, 1) with its two Bush and the third
            // is tile (1, 0) with its Tree. A block set at y 1 counts in layer 2.
            Assert.Equal(new[] { "1{\"Grass\":4} 2{} 3{}", "1{\"Grass\":4} 2{\"Bush\":2} 3{}", "1{\"Grass\":4} 2{} 3{\"Tree\":1}", "1{\"Grass\":4} 2{} 3{}" },
                output["AllLevelsBlocks"].Select(Layers));
        }

        [Fact]
        public void TileTextureDrawsBackToFrontGreyingBlocksNotYetDrawn()
        {
            Bake(Block(5, "Grass"));
            var tile = TileData.GenerateNewTile(3, 2, 3, 5);
            tile.SetBlockId(5, 2, 2, 0);
            tile.SetBlockId(5, 2, 1, 0);
            tile.SetBlockId(5, 0, 2, 0);
            tile.SetBlockId(7, 0, 1, 1);
            var state = new TileState();
            state.AddBlock(new Vector3Int(0, 0, 0));
            state.AddBlock(new Vector3Int(2, 2, 0));

            var texture = TileRenderer.GenerateTileTexture(state, tile);

            Assert.Equal((192, 244), (texture.width, texture.height));
            AssertDraws(texture, new Vector3Int(3, 3, 2), Blocks("200 210 220 201 100 101 000 001"));
            // The blocks the TileState holds, (2, 2, 0) and (0, 0, 0), are drawn with _off, and
            // every other block with _on.
            Assert.Equal(new[] { _on, _on, _off, _on, _on, _on, _off, _on }, texture.Draws.Select(d => d.material));
        }

        [Theory]
        [InlineData(1f, 1024, 888)]
        [InlineData(0.5f, 512, 444)]
        public void MapTextureDrawsTileAfterTileBackToFront(float scale, int width, int height)
        {
            Bake(Block(5, "Grass"));
            var map = MapData.GenerateNewMap("Test", 2, 2, 2, 2, 2, 5);
            map.GetTile(1, 0).SetBlockId(5, 1, 1, 0);
            map.GetTile(1, 1).SetBlockId(0, 0, 0, 0);
            map.GetTile(0, 1).SetBlockId(7, 0, 1, 1);

            // A scale of 0.5 halves both sizes, from 1024 by 888 to 512 by 444, and map draws
            // carry no material.
            var texture = TileRenderer.GenerateMapTexture(map, out var dimensions, scale);

            Assert.Equal((width, height, width, height), (dimensions.x, dimensions.y, texture.width, texture.height));
            AssertDraws(texture, new Vector3Int(4, 2, 4), Blocks("300 310 301 200 201 302 303 203 100 101 000 001 102 103 002 003"));
            Assert.All(texture.Draws, d => Assert.Null(d.material));
        }

        [Fact]
        public void BlocksBakeOnceUntilClearBake()
        {
            // The tile is filled with id 8. Baking Bush (8) after Grass has no effect, so nothing
            // is drawn. After ClearBake a new bake takes effect: the missing image is logged as
            // MISSED, and Tree (9) draws with the Block texture.
            var tile = TileData.GenerateNewTile(1, 1, 1, 8);
            Bake(Block(5, "Grass"));
            Bake(Block(8, "Bush"));
            Assert.Empty(TileRenderer.GenerateTileTexture(new TileState(), tile).Draws);

            TileRenderer.ClearBake();
            Bake(Block(8, "Bush", image: "Blocks/Missing"), Block(9, "Tree"));
            Assert.Contains("MISSED:Blocks/Missing", _log);
            tile.SetBlockId(9, 0, 0, 0);
            Assert.Equal("Block", TileRenderer.GenerateTileTexture(new TileState(), tile).Draws.Single().texture.name);
        }

        /// <summary>
        /// Returns a separate copy of the type whose static constructor has run with resources read
        /// from the test's data folder, where a 3 by 1 "Empty Block.png" is written first. The
        /// assembly is loaded again into a new collectible AssemblyLoadContext, so the copy's
        /// statics are apart from those of the type already loaded. Resources.Root is put back in
        /// finally, even if loading throws.
        /// </summary>
        private Type FreshlyLoaded(Type type)
        {
            var root = Resources.Root;
            var empty = new Texture2D(3, 1);
            empty.SetPixels32(new[] { new Color32(10, 20, 30, 255), new Color32(1, 2, 3, 0), new Color32(4, 5, 6, 100) });
            Directory.CreateDirectory(DataPath);
            File.WriteAllBytes(Path.Combine(DataPath, "Empty Block.png"), empty.EncodeToPNG());
            try
            {
                Resources.Root = DataPath;
                var fresh = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(type.Assembly.Location).GetType(type.FullName);
                RuntimeHelpers.RunClassConstructor(fresh.TypeHandle);
                return fresh;
            }
            finally
            {
                Resources.Root = root;
            }
        }

        [Fact]
        public void EmptyBlockTextureIsTheResourceAtFortyPercentAlpha()
        {
            // The copy's EmptyBlockTexture keeps each pixel's colour and takes 40 % of its alpha:
            // 255 becomes 102, 100 becomes 40, and 0 stays 0.
            var texture = (Texture2D)FreshlyLoaded(typeof(TileRenderer)).GetField("EmptyBlockTexture").GetValue(null);
            Assert.Equal(new[] { new Color32(10, 20, 30, 102), new Color32(1, 2, 3, 0), new Color32(4, 5, 6, 40) }, texture.GetPixels32());
        }

        [Fact]
        public void ConfigManagerLoadsTheEngineConfigAndLogsWhenItIsMissing()
        {
            // With the normal resources the base config is a BELBERELConfig, and the typed getter
            // returns that same instance.
            Assert.IsType<BELBERELConfig>(ConfigManager.GetLoadedBaseConfig());
            Assert.Same(ConfigManager.GetLoadedBaseConfig(), ConfigManager.GetLoadedConfig<BELBERELConfig>());

            // The fresh copy reads the test folder, which holds no engine config, so it gives null
            // and logs the failure.
            var fresh = FreshlyLoaded(typeof(ConfigManager));
            Assert.Null(fresh.GetMethod("GetLoadedBaseConfig").Invoke(null, null));
            Assert.Contains("[HyperEngine] Failed to find engine config file!", _log);
        }

        [Theory]
        [InlineData(true, 501, 100, 5, 3)]
        [InlineData(true, 500, 100, 5, 0)]
        [InlineData(false, 601, 50, 12, 2)]
        [InlineData(false, 600, 50, 12, 1)]
        public void RecommendedStarsFollowWhetherPaidCoinsCoverTheRemainingBlocks(bool full, double coins, long cost, int blocks, int stars)
        {
            // The cases compare paid coins with cost times blocks. For the full way, 501 against
            // 5·100 = 500 gives 3 stars and exactly 500 gives 0. For the second way, 601 against
            // 12·50 = 600 gives 2 and 600 gives 1, so only coins above the total count.
            var manager = new RecommendedStarsManager { RecommendStarsWay = full ? new FullRecommendedStars(coins, cost) : new SecondRecommendedStar(coins, cost) };
            manager.ExecuteRecommendWay(blocks);
            Assert.Equal(stars, manager.RecommendedStarsAmount);
        }

        [Theory]
        [InlineData(9999, "9,999")]
        [InlineData(12345, "12.3K")]
        [InlineData(1234567, "1,235K")]
        [InlineData(15500000, "15.5 M")]
        [InlineData(1500000000, "1,500M")]
        [InlineData(15500000000, "15.5B")]
        [InlineData(123400000000, "123B")]
        public void AmountsAreShortened(double value, string text)
        {
            // Invariant culture fixes the separators to "," and "." so the expected texts hold on
            // any machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal(text, value.ToShortenedString());
        }

        [Theory]
        [InlineData(SystemLanguage.ChineseTraditional, "CN", "Ni hao")]
        [InlineData(SystemLanguage.French, "EN", "Hello")]
        public void LocalizationLoadsTheSystemLanguageWithEnglishFallback(SystemLanguage language, string loaded, string hello)
        {
            Application.systemLanguage = language;
            // Clearing the singleton lets the new manager take its place.
            LocalizationManager.instance = null;
            var holder = new GameObject("Localization");
            // Unity runs Awake on an inactive object only once it is activated, so both text
            // assets are set first. Traditional Chinese then loads CN, French falls back to EN,
            // and an unknown key gives the fixed not-found text.
            holder.SetActive(false);
            var manager = holder.AddComponent<LocalizationManager>();
            manager.EN = new TextAsset("{'items':[{'key':'hello','value':'Hello'}]}");
            manager.CN = new TextAsset("{'items':[{'key':'hello','value':'Ni hao'}]}");
            holder.SetActive(true);
            Assert.Equal((loaded, hello, "Localized text not found"), (manager.CurrentLanguage, manager.GetLocalizedValue("hello"), manager.GetLocalizedValue("bye")));
            // DE has no asset, so the current language becomes DE while the values come from
            // English.
            manager.LoadLocalizedText("DE");
            Assert.Equal(("DE", "Hello"), (manager.CurrentLanguage, manager.GetLocalizedValue("hello")));
        }
    }
}
