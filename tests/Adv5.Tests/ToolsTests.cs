/*
 * Exercises the developer tools end to end against the test game: the star box rate simulator
 * scene, the JSON form of the island layout template, the scene validator on a hand-built layer
 * graph and on a written layered image file, the item importer, the dialogue test scene, the CDN
 * browser and the asset bundle viewer. Scene tests load their scene through SceneLoader, drive it
 * with taps and step the engine until a condition holds. The nested PsdFile builder writes the
 * layered image files that the validator and importer tests read from Folder. StartGame brings up
 * a signed-in game with its configs before any state is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Adv5.Testing;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Tools;
using Alsanor.Adv5.Tools.Service;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The developer tools: the star box rate simulator, the island layout tool's file format and
    /// the scene validator.
    /// </summary>
    public class ToolsTests : TestGame
    {
        /// <summary>
        /// A fixed scheduler start time, so the game's clock is the same in every run.
        /// </summary>
        private static readonly System.DateTime Start = new System.DateTime(2026, 3, 1, 9, 0, 0, System.DateTimeKind.Utc);

        [Fact]
        public void TheStarBoxRateSimulatorsDrawsFollowTheConfiguredRatesAndLeaveTheBoxes()
        {
            StartGame();
            // Builds a common card whose reward is one unit of currency named after the card, so
            // the result label reports each card as its id followed by the amount 1.
            var card = new System.Func<string, int, StarBoxCardConfig>((id, frequency) => new StarBoxCardConfig
                { CardId = id, Rarity = Rarity.Common, RawFrequency = frequency, Reward = new RewardConfig { Type = RewardType.Currency, Id = id, Amount = 1 } });
            // The frequencies sum to 100, so they act as weights out of 100: a has 60, and c and d
            // have 10 each.
            var cards = new[] { card("a", 60), card("b", 20), card("c", 10), card("d", 10) };
            // Star and mastery boxes draw from the same four cards, so the expected counts below
            // hold whichever kind the simulator opens.
            Get<StarBoxConfigService>().Init(new StarBoxConfig { StarStarBoxes = cards, MasteryStarBoxes = cards }, null);
            // Puts one real mastery box in the game state; the last assertion checks that the
            // simulation leaves it at 1.
            Get<IGameStateService>().Save(() => Get<StarBoxStateService>().Add(BoxType.MasteryBox, 1));
            // Awaits a forced save and requires it to succeed, so the box is in the saved state
            // before the tool's scene loads.
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            // Sets up the blur controller as the game start does, before the tool's scene loads.
            Run(injectionService.Inject(new InitBlurControllerCommand()).Execute());

            // As the tool opens: its scene with the simulator's state services, 1000 boxes.
            var simulator = Run(Get<SceneLoader>().Load<StarboxRateSimulatorController>(typeof(StarboxRateSimulatorRoot)));
            // Starts the simulation; the result panel stays hidden until it finishes.
            Assert.True(EventSystem.Tap(simulator.SceneRoot.ConsumeButton.gameObject));
            // Steps the engine until the panel shows, giving up at the bound of 600 and failing
            // with the message.
            Assert.True(Engine.RunUntil(() => simulator.SceneRoot.ResultPanel.activeSelf, 600), "the simulation did not end");

            // Each box holds 3 of the 4 cards, drawn by their raw frequencies (60, 20, 10, 10): the
            // most frequent is in nearly every box, the rarest in about half.
            var inBoxes = System.Text.RegularExpressions.Regex.Matches(simulator.SceneRoot.ResultLabel.text, @"(\w) 1 was in (\d+) boxes")
                .ToDictionary(m => m.Groups[1].Value, m => int.Parse(m.Groups[2].Value));
            // Each of the 1000 boxes holds 3 cards, so the per-card box counts must total 1000 × 3
            // = 3000.
            Assert.Equal(3000, inBoxes.Values.Sum());
            // With weight 60 of 100, a is expected in almost every box; the range allows up to 50
            // boxes without it.
            Assert.InRange(inBoxes["a"], 950, 1000);
            // The range is wide enough that ordinary random variation over 1000 boxes stays inside
            // it.
            Assert.InRange(inBoxes["c"], 450, 650);
            // The simulator works on its own state services, so the game's single mastery box is
            // still there afterwards.
            Assert.Equal(1, Get<StarBoxStateService>().GetAmount(BoxType.MasteryBox));
        }

        [Fact]
        public void TheIslandLayoutToolReadsTheConnectableTemplateAsGridCells()
        {
            // Parses the embedded template string as a list of layout cells, the way the tool
            // loads its files.
            var layout = JsonConvert.DeserializeObject<List<IsoLayoutData>>(LayoutConnectableTemplate.ConnectableTemplate);

            // The template holds 60 cells, all the same connectable stream piece, each one cell in
            // size and at level 0.
            Assert.Equal(60, layout.Count);
            Assert.All(layout, item => Assert.Equal(("403_stream_connectable", 1, 0), (item.ItemId, item.GridSize, item.Level)));
            // Cells keep the file's order; the first lies at grid position (28, -6).
            Assert.Equal(new IntVector(28, -6), layout[0].Position);
            // The template's bounds: X from 24 to 39 and Y from -9 to -1, so it covers 16 columns
            // and 9 rows of the grid.
            Assert.Equal((24, 39, -9, -1), (layout.Min(i => i.Position.X), layout.Max(i => i.Position.X), layout.Min(i => i.Position.Y), layout.Max(i => i.Position.Y)));
            // Written back, a cell keeps the flat keys the tool's files use.
            Assert.Equal("{\"x\":28,\"y\":-6,\"id\":\"403_stream_connectable\",\"size\":1,\"level\":0}", JsonConvert.SerializeObject(layout[0]));
        }

        [Fact]
        public void TheSceneValidatorReportsAnObjectWithoutItsItemLayer()
        {
            // Builds by hand the graph the validator reads: a root group for the file, a main
            // scene group, and one group per hidden object holding its layers.
            var root = new PSDGraphNode(new PsdParser.PSDLayer { name = "file", isGroup = true });
            var scene = root.AddChild(new PsdParser.PSDLayer { name = "main", isGroup = true });
            var vase = scene.AddChild(new PsdParser.PSDLayer { name = "vase", isGroup = true });
            // vase gets both an item and a hit layer, so it meets the rule and must not appear in
            // the output.
            vase.AddChild(Layer("item", 100, 100));
            vase.AddChild(Layer("hit", 100, 100));
            var lamp = scene.AddChild(new PsdParser.PSDLayer { name = "lamp", isGroup = true });
            lamp.AddChild(Layer("hit", 100, 100));
            // lamp's item layer is renamed //item, which the validator does not count as an item
            // layer, so lamp lacks one.
            lamp.AddChild(Layer("item", 100, 100)).Layer.name = "//item";
            var validator = new Program.HiddenObjectSceneValidator();

            // Validation fails as a whole when any object breaks the rule; the messages are read
            // afterwards through GetOutput.
            Assert.False(validator.TryValidate(new ScenePSD(root)));
            Assert.Contains("'lamp' requires one 'item' in layer", validator.GetOutput());
            Assert.DoesNotContain(validator.GetOutput(), message => message.Contains("vase"));

            // Children[1] is lamp's second child, the //item layer; naming it item again makes the
            // same graph pass.
            lamp.Children[1].Layer.name = "item";
            // The same validator instance is reused, so this also shows that the first run's
            // messages do not fail a second run.
            Assert.True(validator.TryValidate(new ScenePSD(root)));
        }

        [Fact]
        public void ASceneFileWithoutAnObjectsItemLayerIsRefusedByTheValidator()
        {
            // As the editor validates a file: read, made a graph of its groups, then validated.
            var path = System.IO.Path.Combine(Folder, "scene_001_02.psd");
            System.IO.Directory.CreateDirectory(Folder);
            var black = new Color32(0, 0, 0, 255);
            // Layers are listed bottom first; each Divider opens a group from below and the
            // following Group closes it, which nests main { vase { item, hit }, lamp { hit } }.
            // lamp's hit is PackBits-coded, so both channel encodings pass through the parser.
            System.IO.File.WriteAllBytes(path, new PsdFile(300, 200)
                .Divider().Divider().Pixels("item", 20, 20, 100, 100, black, rle: false).Pixels("hit", 20, 20, 100, 100, black, rle: false).Group("vase", null)
                .Divider().Pixels("hit", 150, 20, 100, 100, black, rle: true).Group("lamp", null).Group("main", null).Bytes());

            var validator = new Program.HiddenObjectSceneValidator();
            // The editor's path: parse the file, build the group graph, wrap it as a scene and
            // validate it.
            Assert.False(validator.TryValidate(new ScenePSD(PSDExtensions.CreateGraph(PSDExtensions.CreateAndLoad(path)))));
            // lamp's message is the first line of output.
            Assert.Equal("'lamp' requires one 'item' in layer", validator.GetOutput().First());
        }

        [Fact]
        public void TheItemImporterReadsTheLayeredFileAndPlacesItsItemWithTheLevelSprites()
        {
            // A file as the artists lay it out: groups "level_2" and "level_1" (each with its "item"
            // layer, the second named in full only in its unicode record), above the "origin" marker.
            var source = System.IO.Path.Combine(Folder, "psd", "nonconnectables");
            System.IO.Directory.CreateDirectory(source);
            var red = new Color32(200, 10, 10, 255);
            // Bottom first: the origin marker, then level_1's group (its ASCII name is lvl), then
            // level_2's group. level_1's item is 4×4 at (2, 0) and PackBits-coded; level_2's is
            // 6×3 at (1, 1), raw, blue with alpha 128.
            var file = new PsdFile(8, 8)
                .Pixels("origin", 3, 2, 2, 2, new Color32(0, 0, 0, 255), rle: false)
                .Divider()
                .Pixels("item", 2, 0, 4, 4, red, rle: true)
                .Group("lvl", "level_1")
                .Divider()
                .Pixels("item_2", 1, 1, 6, 3, new Color32(0, 0, 255, 128), rle: false)
                .Group("level_2", null);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(source, "tree_01.psd"), file.Bytes());
            var isoItems = new IsoItemConfigService();
            // The only item config, id tree with size 2; the imported tree_01 item reports this
            // size.
            isoItems.Init(new List<IsoItemConfig> { new IsoItemConfig { Id = "tree", Size = 2 } });
            // Replaces the config service's item configs, so the importer sees only this one.
            Get<ConfigService>().IsoItemConfigService = isoItems;
            // Injected so the importer gets the game's services, including the config set above.
            var importer = injectionService.Inject(new NonConnectablesImporter());

            // Import returns the names of the files it imported, without their extension.
            Assert.Equal(new[] { "tree_01" }, importer.Import(System.IO.Path.Combine(Folder, "psd"), System.IO.Path.Combine(Folder, "out")));

            var item = Assert.Single(importer.Items);
            // The view object's name, the size from the config, and not a ground tile.
            Assert.Equal(("tree_01", 2, false), (item.view.gameObject.name, item.IsoSize, item.IsGroundTile));
            // Registered bottom level first: level_1 is the item's first sprite, shown now.
            Assert.Equal(new[] { "level_1", "level_2" }, item.Sprites.Select(sprite => sprite.texture.name));
            // The view shows the first sprite.
            Assert.Same(item.Sprites[0], item.view.Item.sprite);
            var level1 = item.Sprites[0].texture;
            Assert.Equal((4, 4), (level1.width, level1.height));
            // The first pixel of level_1 is the layer's fill color, decoded from the PackBits
            // rows.
            Assert.Equal(red, level1.GetPixels32()[0]);
            // level_2 keeps the alpha 128 of its raw channel; any pixel would do, since the layer
            // is one color.
            Assert.Equal((6, 3, (byte)128), (item.Sprites[1].texture.width, item.Sprites[1].texture.height, item.Sprites[1].texture.GetPixels32()[5].a));
            // The pivot is the origin's centre (4, 3) within the item layer's rect (2..6, 0..4), in pixels from the bottom left.
            Assert.Equal(new Vector2(2, 1), item.Sprites[0].pivot);
            // level_2's sprite is also written as a PNG, in a folder named after the file.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Folder, "out", "nonconnectables", "tree_01", "level_2.png")));
            // The item stands on a grid cell.
            Assert.Equal(Grid.GridToWorldPosition(item.IsoOrigin), item.view.transform.position);
        }

        [Fact]
        public void TheDialogueTestSwapsBetweenTheCharactersInItsSlot()
        {
            var controller = Run(Get<SceneLoader>().Load<DialogueTestController>(typeof(DialogueTestRoot), render: true));
            foreach (var name in new[] { "june", "penny" })
            {
                // Each character is a skeleton animation object named after the character, with
                // one animation called <name>_idle, placed in the scene's character container
                // before Init.
                var character = new GameObject(name).AddComponent<Spine.Unity.SkeletonAnimation>();
                character.skeleton.Data.Animations.Add(new Spine.Animation(name + "_idle", 1f));
                character.transform.SetParent(controller.SceneRoot.CharacterContainer);
            }
            // Init runs after the characters are in the container; the first of them is the one
            // shown.
            Run(controller.Init());
            // Steps one frame before the first checks.
            Engine.Frame();

            Assert.Equal("june: june_idle", controller.SceneRoot.AnimationNameText.text);
            // GameObject.Find finds only active objects, so this shows june is active and penny is
            // hidden.
            Assert.Equal((true, false), (GameObject.Find("june") != null, GameObject.Find("penny") != null));

            // Each tap switches to the other character, so two taps return to june.
            EventSystem.Tap(controller.SceneRoot.SwapCharacterButton.gameObject);
            Assert.Equal("penny: penny_idle", controller.SceneRoot.AnimationNameText.text);
            EventSystem.Tap(controller.SceneRoot.SwapCharacterButton.gameObject);
            Assert.Equal("june: june_idle", controller.SceneRoot.AnimationNameText.text);
        }

        [Fact]
        public void TheCDNBrowserListsTheBundlesOfTheFirstFolderOfTheChosenEnvironmentsManifest()
        {
            // The CDN folder: the environment's config names the host and its manifest; the main
            // manifest lists the folders' manifests; the first folder's lists its bundles.
            var cdn = System.IO.Path.Combine(Folder, "cdn");
            // The file URI of the local host folder, which the environment's config names as its
            // host.
            var host = new System.Uri(System.IO.Path.Combine(cdn, "host")).AbsoluteUri;
            // Manifests live under the host in a folder named after the current platform.
            var manifests = System.IO.Path.Combine(cdn, "host", global::Alsanor.Services.AssetBundleManager.Platform.GetPlatformName(), "manifests");
            System.IO.Directory.CreateDirectory(manifests);
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(cdn, "ab_config"));
            // The config file is named by the CI environment's game id and maps the platform's
            // version 1 to the hd manifest main.json on the host.
            System.IO.File.WriteAllText(System.IO.Path.Combine(cdn, "ab_config", AppEnvironment.CI.SBSGameId + ".json"),
                "{\"config\": {\"cdn\": {\"host\": \"" + host + "\", \"platforms\": {\"" + global::Alsanor.Services.AssetBundleManager.Platform.GetPlatformName() +
                "\": {\"versions\": {\"1\": {\"manifest\": {\"hd\": \"main.json\"}}}}}}}}");
            // In the main manifest, each item's f is a folder manifest's name and u its file; the
            // browser shows the names without .manifest.
            System.IO.File.WriteAllText(System.IO.Path.Combine(manifests, "main.json"),
                "{\"items\": [{\"f\": \"chapters.manifest\", \"u\": \"chapters.json\", \"s\": 10}, {\"f\": \"islands.manifest\", \"u\": \"islands.json\", \"s\": 10}]}");
            // In the chapters manifest, s is each bundle's size in bytes, shown in megabytes with
            // three decimals: 2500000 as 2.500 and 120000 as 0.120.
            System.IO.File.WriteAllText(System.IO.Path.Combine(manifests, "chapters.json"),
                "{\"items\": [{\"f\": \"scene-001-01.bundle\", \"u\": \"a\", \"s\": 2500000}, {\"f\": \"scene-001-02.bundle\", \"u\": \"b\", \"s\": 120000}]}");
            // ADV5_HOSTS is process-wide, so its previous value is kept and restored in finally,
            // leaving other tests unaffected.
            var previousHosts = System.Environment.GetEnvironmentVariable("ADV5_HOSTS");
            // Maps the config host's name to the local cdn folder, so the browser's config request
            // reads ab_config from disk.
            System.Environment.SetEnvironmentVariable("ADV5_HOSTS", "cdn-sbs-config.example=" + new System.Uri(cdn).AbsoluteUri);
            try
            {
                // As the start does: the blur first, which the browser's screen blurs behind itself.
                Run(injectionService.Inject(new InitBlurControllerCommand()).Execute());
                var controller = Run(Get<SceneLoader>().Load<CDNBrowserController>(typeof(CDNBrowserRoot)));
                var root = controller.SceneRoot;
                // The prefab gets a Text and a Button here, so each created item view has a label
                // for Texts to read and a button to tap.
                root.ManifestItemViewPrefab.Text = root.ManifestItemViewPrefab.gameObject.AddComponent<UnityEngine.UI.Text>();
                root.ManifestItemViewPrefab.Button = root.ManifestItemViewPrefab.gameObject.AddComponent<UnityEngine.UI.Button>();
                // The environment choice shows first, and the manifest screen is hidden.
                Assert.Equal((true, false), (root.EnvironmentCanvas.gameObject.activeSelf, root.ManifestCanvas.gameObject.activeSelf));

                // Choosing CI loads its config, then the main manifest, then the first folder's
                // manifest; the wait ends once that folder's bundles are listed.
                EventSystem.Tap(root.EnvironmentCIButton.gameObject);
                Assert.True(Engine.RunUntil(() => Texts(root.SubMainManifestScrollContainer).Any(), 300));

                Assert.Equal((false, true), (root.EnvironmentCanvas.gameObject.activeSelf, root.ManifestCanvas.gameObject.activeSelf));
                Assert.Equal(new[] { "chapters", "islands" }, Texts(root.MainManifestScrollContainer));
                // Only the chapters bundles appear, because the first folder is opened without a
                // tap.
                Assert.Equal(new[] { "scene-001-01 [2.500 MB]", "scene-001-02 [0.120 MB]" }, Texts(root.SubMainManifestScrollContainer));
            }
            finally
            {
                // Restores the variable even when an assertion above fails.
                System.Environment.SetEnvironmentVariable("ADV5_HOSTS", previousHosts);
            }
        }

        [Fact]
        public void TheAssetBundleViewerShowsTheDownloadedBundlesAssets()
        {
            // A bundle (zip) with a picture and a text.
            var picture = new Texture2D(3, 600);
            var bundle = System.IO.Path.Combine(Folder, "bundle.zip");
            System.IO.Directory.CreateDirectory(Folder);
            // The bundle is a zip holding one image and one text under assets/.
            using (var zip = System.IO.Compression.ZipFile.Open(bundle, System.IO.Compression.ZipArchiveMode.Create))
            {
                using (var entry = zip.CreateEntry("assets/ui-icon.png").Open()) entry.Write(picture.EncodeToPNG());
                using (var entry = new System.IO.StreamWriter(zip.CreateEntry("assets/notes.txt").Open())) entry.Write("hello");
            }
            // The screen as laid out in its scene: the fields are set before the object wakes.
            var screen = new GameObject("AssetBundleViewer");
            // Inactive while the fields are set, so the component's Awake runs only at
            // SetActive(true), with every reference in place.
            screen.SetActive(false);
            var viewer = screen.AddComponent<AssetBundleViewer>();
            viewer.Canvas = new GameObject("Canvas").transform;
            viewer.DownloadButton = new GameObject("Download").AddComponent<UnityEngine.UI.Button>();
            viewer.ButtonPrefab = new GameObject("ButtonPrefab").AddComponent<AssetBundleViewerButton>();
            viewer.ButtonPrefab.Button = viewer.ButtonPrefab.gameObject.AddComponent<UnityEngine.UI.Button>();
            viewer.ButtonPrefab.Text = viewer.ButtonPrefab.gameObject.AddComponent<UnityEngine.UI.Text>();
            viewer.CardPrefab = new GameObject("CardPrefab").AddComponent<AssetBundleViewerCard>();
            viewer.CardPrefab.Text = viewer.CardPrefab.gameObject.AddComponent<UnityEngine.UI.Text>();
            viewer.CardPrefab.Image = viewer.CardPrefab.gameObject.AddComponent<UnityEngine.UI.Image>();
            viewer.CardPrefab.LayoutElement = viewer.CardPrefab.gameObject.AddComponent<UnityEngine.UI.LayoutElement>();
            viewer.CardPrefab.ImageLayoutElement = viewer.CardPrefab.gameObject.AddComponent<UnityEngine.UI.LayoutElement>();
            // The zip's file URI is the only download the viewer offers.
            viewer.DownloadUrls.Add(new System.Uri(bundle).AbsoluteUri);
            screen.SetActive(true);

            // The wait ends when the button is interactable and the canvas has entries.
            EventSystem.Tap(viewer.DownloadButton.gameObject);
            Assert.True(Engine.RunUntil(() => viewer.DownloadButton.interactable && viewer.Canvas.childCount > 0, 300));

            // The text is a button that opens it; the picture a card scaled to at most 512 high.
            var button = viewer.Canvas.GetComponentsInChildren<AssetBundleViewerButton>().Single();
            Assert.Equal("notes", button.Text.text);
            var card = viewer.Canvas.GetComponentsInChildren<AssetBundleViewerCard>().Single();
            // The name icon, a preferred image height of 512 for the 600-high picture, and a
            // minimum card height of 612, which is 100 more than the image.
            Assert.Equal(("icon", 512f, 612f), (card.Text.text, card.ImageLayoutElement.preferredHeight, card.LayoutElement.minHeight));
        }

        /// <summary>
        /// Labels of the manifest item views under a container, in hierarchy order, copied to a
        /// list so the check reads the texts as they are at that moment.
        /// </summary>
        private static IEnumerable<string> Texts(Transform container)
        {
            return container.GetComponentsInChildren<ManifestItemView>().Select(item => item.Text.text).ToList();
        }

        /// <summary>
        /// A plain layer with a rect from (0, 0) to (width, height); the validator tests need only
        /// names and sizes.
        /// </summary>
        private static PsdParser.PSDLayer Layer(string name, int width, int height)
        {
            return new PsdParser.PSDLayer { name = name, rect = new PsdParser.PSDRect { right = width, bottom = height } };
        }

        /// <summary>
        /// Writes a layered image file (8BPS version 1, RGB, 8 bits): header, empty color mode data
        /// and resources, the layer records (bottom first) and their channels, raw or PackBits.
        /// </summary>
        private class PsdFile
        {
            private readonly int width, height;
            /// <summary>
            /// One tuple per layer record, bottom first: section 0 is a pixel layer, 3 a group's
            /// bottom divider and 1 an open group that closes the nearest open divider; unicode is
            /// the optional full name.
            /// </summary>
            private readonly List<(string name, string unicode, int section, int left, int top, int w, int h, Color32 color, bool rle)> layers =
                new List<(string, string, int, int, int, int, int, Color32, bool)>();

            public PsdFile(int width, int height)
            {
                this.width = width;
                this.height = height;
            }

            /// <summary>
            /// A layer filled with one color over the given rect; rle chooses PackBits over raw
            /// channels.
            /// </summary>
            public PsdFile Pixels(string name, int left, int top, int w, int h, Color32 color, bool rle)
            {
                layers.Add((name, null, 0, left, top, w, h, color, rle));
                return this;
            }

            /// <summary>
            /// Opens a group from below; the layers added after it, up to the matching Group,
            /// become its children.
            /// </summary>
            public PsdFile Divider()
            {
                layers.Add(("</Layer group>", null, 3, 0, 0, 0, 0, default, false));
                return this;
            }

            /// <summary>
            /// Closes the innermost open divider as a group; unicode, when not null, is written as
            /// the layer's unicode name.
            /// </summary>
            public PsdFile Group(string name, string unicode)
            {
                layers.Add((name, unicode, 1, 0, 0, 0, 0, default, false));
                return this;
            }

            public byte[] Bytes()
            {
                // The layer info holds the record count, then every record, then all channel data
                // in record order.
                var info = new System.IO.MemoryStream();
                Short(info, (short)layers.Count);
                var channelData = new System.IO.MemoryStream();
                foreach (var layer in layers)
                {
                    // The rect is written as top, left, bottom, right; it is empty for dividers
                    // and groups, so their channels hold no pixels.
                    Int(info, layer.top); Int(info, layer.left); Int(info, layer.top + layer.h); Int(info, layer.left + layer.w);
                    Short(info, 4);
                    var values = new[] { layer.color.r, layer.color.g, layer.color.b, layer.color.a };
                    // Channel ids 0, 1 and 2 are red, green and blue, and -1 is transparency.
                    var ids = new short[] { 0, 1, 2, -1 };
                    for (int c = 0; c < 4; c++)
                    {
                        var data = Channel(values[c], layer.w, layer.h, layer.rle);
                        Short(info, ids[c]);
                        // Each channel's length includes the 2-byte compression code written
                        // before its data.
                        Int(info, data.Length + 2);
                        // Compression code 1 means PackBits and 0 means raw.
                        Short(channelData, (short)(layer.rle ? 1 : 0));
                        channelData.Write(data);
                    }
                    var extra = new System.IO.MemoryStream();
                    // Empty layer mask and blending ranges sections.
                    Int(extra, 0);
                    Int(extra, 0);
                    var name = System.Text.Encoding.ASCII.GetBytes(layer.name);
                    extra.WriteByte((byte)name.Length);
                    extra.Write(name);
                    // The name is a Pascal string padded so that the length byte and the name fill
                    // whole 4-byte words: item is 1 + 4 = 5 bytes, padded by 3 to 8.
                    extra.Write(new byte[(4 - (name.Length + 1) % 4) % 4]);
                    if (layer.unicode != null)
                    {
                        // UTF-16 big endian uses 2 bytes a character, so the text's length is 0 or
                        // 2 mod 4.
                        var text = System.Text.Encoding.BigEndianUnicode.GetBytes(layer.unicode);
                        Ascii(extra, "8BIMluni");
                        // The block length covers the 4-byte character count, the text and 2 pad
                        // bytes when needed: level_1 has 7 characters, 14 bytes, so 4 + 14 + 2 =
                        // 20.
                        Int(extra, 4 + text.Length + (text.Length % 4 == 0 ? 0 : 2));
                        Int(extra, layer.unicode.Length);
                        extra.Write(text);
                        extra.Write(new byte[text.Length % 4 == 0 ? 0 : 2]);
                    }
                    if (layer.section != 0)
                    {
                        // The section divider block holds the section type.
                        Ascii(extra, "8BIMlsct");
                        Int(extra, 4);
                        Int(extra, layer.section);
                    }
                    // Blend mode normal, then opacity 255, clipping, flags and a filler byte.
                    Ascii(info, "8BIMnorm");
                    info.Write(new byte[] { 255, 0, 0, 0 });
                    Int(info, (int)extra.Length);
                    info.Write(extra.ToArray());
                }
                info.Write(channelData.ToArray());

                var file = new System.IO.MemoryStream();
                // Header: signature, version 1, 6 reserved bytes, 3 channels, height, width, 8
                // bits per channel and color mode 3 (RGB).
                Ascii(file, "8BPS");
                Short(file, 1);
                file.Write(new byte[6]);
                Short(file, 3); Int(file, height); Int(file, width); Short(file, 8); Short(file, 3);
                // Empty color mode data and image resources.
                Int(file, 0);
                Int(file, 0);
                // The layer and mask section length counts the layer info with its own 4-byte
                // length field, plus the 4-byte global mask length written after it.
                Int(file, (int)info.Length + 8);
                Int(file, (int)info.Length);
                file.Write(info.ToArray());
                // A zero-length global layer mask.
                Int(file, 0);
                return file.ToArray();
            }

            /// <summary>
            /// One value over the layer: raw bytes, or per row a PackBits repeat (after the rows' byte counts).
            /// </summary>
            private static byte[] Channel(byte value, int w, int h, bool rle)
            {
                // Raw data is one byte per pixel, w × h bytes.
                if (!rle) return Enumerable.Repeat(value, w * h).ToArray();
                var data = new System.IO.MemoryStream();
                // In PackBits form every row's compressed size comes first, 2 bytes each, then the
                // rows.
                for (int y = 0; y < h; y++) Short(data, 2);
                // A header of 1 − w repeats the next byte w times: for w = 4 the header is −3,
                // stored as 253, followed by the value; rows up to 128 wide fit one run.
                for (int y = 0; y < h; y++) data.Write(new[] { (byte)(1 - w), value });
                return data.ToArray();
            }

            private static void Ascii(System.IO.Stream stream, string text) => stream.Write(System.Text.Encoding.ASCII.GetBytes(text));
            /// <summary>
            /// Big-endian, as the format stores all its numbers.
            /// </summary>
            private static void Short(System.IO.Stream stream, short value) => stream.Write(new[] { (byte)(value >> 8), (byte)value });
            private static void Int(System.IO.Stream stream, int value) => stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        /// <summary>
        /// Brings the game to a signed-in state with the clock at Start and its configs loaded,
        /// each of the three migration configs holding one default entry; state is loaded only
        /// after that.
        /// </summary>
        private void StartGame()
        {
            SignIn();
            Get<IScheduler>().Init(Start);
            LoadConfig();
            Get<ChallengesMigrationConfigService>().Init(new List<ChallengesMigrationConfig> { new ChallengesMigrationConfig() });
            Get<VolumesMigrationConfigService>().Init(new List<VolumesMigrationConfig> { new VolumesMigrationConfig() });
            Get<LandmarkMigrationConfigService>().Init(new List<LandmarkMigrationConfig> { new LandmarkMigrationConfig() });

            LoadState();
        }
    }
}
