using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Adv5.Tools;
using Newtonsoft.Json;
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
        private static readonly System.DateTime Start = new System.DateTime(2026, 3, 1, 9, 0, 0, System.DateTimeKind.Utc);

        [Fact]
        public void TheStarBoxRateSimulatorsDrawsFollowTheConfiguredRatesAndLeaveTheBoxes()
        {
            StartGame();
            var card = new System.Func<string, int, StarBoxCardConfig>((id, frequency) => new StarBoxCardConfig
                { CardId = id, Rarity = Rarity.Common, RawFrequency = frequency, Reward = new RewardConfig { Type = RewardType.Currency, Id = "coins", Amount = 1 } });
            Get<StarBoxConfigService>().Init(new StarBoxConfig { StarStarBoxes = new[] { card("a", 60), card("b", 20), card("c", 10), card("d", 10) } }, null);
            var gameState = Run(Get<IGameStateService>().Load());
            var starBoxes = injectionService.Inject(new SimulatorStarBoxStateService());
            starBoxes.Init(gameState.UserState.StarBoxState);
            starBoxes.Add(BoxType.StarBox, 1);
            var seasonal = injectionService.Inject(new SimulatorSeasonalStateService());
            var photobook = injectionService.Inject(new SimulatorPhotobookStateService());

            // As the simulator's controller builds its command: the simulator services replace the injected ones.
            var first = new Dictionary<string, int>();
            const int boxes = 1000;
            for (int i = 0; i < boxes; i++)
            {
                var command = injectionService.Inject(new SimulateConsumeStarBoxCommand(BoxType.StarBox));
                command.StarBoxStateService = starBoxes;
                command.SeasonalStateService = seasonal;
                command.PhotobookStateService = photobook;
                var cards = Run(command.Execute());
                Assert.Equal(3, cards.Select(c => c.CardId).Distinct().Count());
                first[cards[0].CardId] = first.GetValueOrDefault(cards[0].CardId) + 1;
            }

            // The first card of a box is drawn by the raw frequencies: 60%, 20%, 10%, 10%.
            Assert.InRange(first["a"] / (double)boxes, 0.55, 0.65);
            Assert.InRange(first["b"] / (double)boxes, 0.16, 0.24);
            Assert.InRange(first.GetValueOrDefault("c") / (double)boxes, 0.07, 0.13);
            Assert.Equal(1, starBoxes.GetAmount(BoxType.StarBox));
        }

        [Fact]
        public void TheIslandLayoutToolReadsTheConnectableTemplateAsGridCells()
        {
            var layout = JsonConvert.DeserializeObject<List<IsoLayoutData>>(LayoutConnectableTemplate.ConnectableTemplate);

            Assert.Equal(60, layout.Count);
            Assert.All(layout, item => Assert.Equal(("403_stream_connectable", 1, 0), (item.ItemId, item.GridSize, item.Level)));
            Assert.Equal(new IntVector(28, -6), layout[0].Position);
            Assert.Equal((24, 39, -9, -1), (layout.Min(i => i.Position.X), layout.Max(i => i.Position.X), layout.Min(i => i.Position.Y), layout.Max(i => i.Position.Y)));
            // Written back, a cell keeps the flat keys the tool's files use.
            Assert.Equal("{\"x\":28,\"y\":-6,\"id\":\"403_stream_connectable\",\"size\":1,\"level\":0}", JsonConvert.SerializeObject(layout[0]));
        }

        [Fact]
        public void TheSceneValidatorReportsAnObjectWithoutItsItemLayer()
        {
            var root = new PSDGraphNode(new PsdParser.PSDLayer { name = "file", isGroup = true });
            var scene = root.AddChild(new PsdParser.PSDLayer { name = "main", isGroup = true });
            var vase = scene.AddChild(new PsdParser.PSDLayer { name = "vase", isGroup = true });
            vase.AddChild(Layer("item", 100, 100));
            vase.AddChild(Layer("hit", 100, 100));
            var lamp = scene.AddChild(new PsdParser.PSDLayer { name = "lamp", isGroup = true });
            lamp.AddChild(Layer("hit", 100, 100));
            lamp.AddChild(Layer("item", 100, 100)).Layer.name = "//item";
            var validator = new HiddenObjectSceneValidator();

            Assert.False(validator.TryValidate(new ScenePSD(root)));
            Assert.Contains("'lamp' requires one 'item' in layer", validator.GetOutput());
            Assert.DoesNotContain(validator.GetOutput(), message => message.Contains("vase"));

            lamp.Children[1].Layer.name = "item";
            Assert.True(validator.TryValidate(new ScenePSD(root)));
        }

        private static PsdParser.PSDLayer Layer(string name, int width, int height)
        {
            return new PsdParser.PSDLayer { name = name, rect = new PsdParser.PSDRect { right = width, bottom = height } };
        }

        /// <summary>
        /// Runs the base validator's checks on the scene group of the file, as a scene's validator does.
        /// </summary>
        private class HiddenObjectSceneValidator : SceneValidator
        {
            protected override bool Validate(ScenePSD psd)
            {
                ValidateInteractablesInScene(psd.Graph.FindChild("main"));
                return !AnyErrors();
            }
        }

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
