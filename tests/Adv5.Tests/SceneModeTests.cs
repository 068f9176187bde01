using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Services.AssetBundleManager;
using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.TimeAttack;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The other scene modes: an adventure scene played through its graph (its content from the
    /// scene's bundle in a CDN folder of the test's own, the sub-scenes loaded as AdventureRoot
    /// lists them with the bindings of AdventureContext), the rules of its parts, and the
    /// time-attack item queue.
    /// </summary>
    public partial class SceneModeTests : TestGame
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);
        private readonly string previousCdn = Environment.GetEnvironmentVariable(AssetBundleService.CdnFolderVariable);

        public SceneModeTests() : base(bind: false)
        {
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable(AssetBundleService.CdnFolderVariable, previousCdn);
            base.Dispose();
        }

        [Fact]
        public void An_adventure_scene_picks_up_two_items_combines_them_opens_the_blocker_and_completes()
        {
            StartAdventure();
            var scene = Get<AdventureSceneController>();
            var ui = Get<AdventureUIController>();
            var slots = Get<SlotsController>();
            var session = Get<AdventureSession>();
            var completed = 0;
            scene.Completed += () => completed++;
            var rope = Pickup("rope");
            var hook = Pickup("hook");
            var door = (BlockerComponent)scene.SceneLookup[Find("door").GetComponent<AdventureSceneItem>()];
            Assert.True(rope.IsActive && hook.IsActive && door.IsActive);
            Assert.Null(GameObject.Find("grapple"));

            // The locked door only says what it wants.
            Assert.True(EventSystem.Tap(Find("door")));
            Assert.Equal("adv.door.locked", ui.CurrentLine.LocalizationKey);
            Assert.False(door.IsCompleted);

            Assert.True(EventSystem.Tap(Find("rope")));
            Assert.True(Engine.RunUntil(() => rope.IsCompleted, 100));
            Assert.False(Find("rope").activeSelf);
            Assert.Equal("adv.line.rope", ui.CurrentLine.LocalizationKey);
            Assert.False(ui.DropPickupOnPickup(rope, hook));
            Assert.True(EventSystem.Tap(Find("hook")));
            Assert.True(Engine.RunUntil(() => hook.IsCompleted, 100));

            var grapple = rope.CombinableResult;
            Assert.True(ui.DropPickupOnPickup(rope, hook));
            Assert.Equal(new[] { grapple }, slots.GetCollectedPickups());

            // The rope is used up; the grapple opens the door, and the door finishes the scene.
            Assert.False(ui.DropPickup(rope, Find("door").transform.position));
            Assert.True(ui.DropPickup(grapple, Find("door").transform.position));
            Assert.True(door.IsCompleted);
            Assert.Equal(1, completed);
            Assert.Equal(0, session.MissTaps);
        }

        [Fact]
        public void A_tap_beside_every_item_is_a_miss_a_hidden_item_takes_no_tap_and_the_hint_points_at_a_live_item()
        {
            StartAdventure();
            var scene = Get<AdventureSceneController>();
            var session = Get<AdventureSession>();

            scene.OnPointerClick(new PointerEventData(null) { position = new Vector2(Screen.width - 5, 5) });
            Assert.Equal(1, session.MissTaps);

            // The grapple is not in the picture until the rope and the hook are combined.
            var grapple = Find("grapple");
            Assert.False(scene.IsValidSceneItem(grapple.GetComponent<AdventureSceneItem>()));
            scene.OnPointerClick(new PointerEventData(null) { position = grapple.transform.position });
            Assert.Equal(2, session.MissTaps);

            // The rope is marked for hints: the hint button points at it once, then cools down.
            var hints = Get<AdventureHintController>();
            Assert.True(EventSystem.Tap(Get<AdventureUIController>().SceneRoot.HintButtonView.HintButton.gameObject));
            Assert.Same(Find("rope").GetComponent<AdventureSceneItem>(), hints.ItemToHint);
            Assert.Equal(1, session.HintsUsed);
            Assert.False(hints.HintButtonIsActive);
        }

        [Fact]
        public void An_adventure_gate_waits_for_all_its_steps_lines_follow_each_other_and_a_wrong_answer_costs_energy()
        {
            // A scene of its own: the engine keeps the bundles it has loaded.
            StartAdventure(GateGraph, "002");
            var scene = Get<AdventureSceneController>();
            var ui = Get<AdventureUIController>();
            var choice = Get<AdventureUIMultipleChoiceController>();
            var energy = Get<EnergyStateService>();
            var completed = 0;
            scene.Completed += () => completed++;
            var energyBefore = energy.EnergyState.CurrentEnergy;

            Assert.True(EventSystem.Tap(Find("lever")));
            Assert.Equal("adv.line.creak", ui.CurrentLine.LocalizationKey);
            Assert.True(Find("lever").activeSelf);
            Assert.False(choice.SceneRoot.gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => ui.CurrentLine != null && ui.CurrentLine.LocalizationKey == "adv.line.open", 100));

            Assert.True(EventSystem.Tap(Find("key")));
            Assert.True(Engine.RunUntil(() => choice.SceneRoot.gameObject.activeSelf, 100));
            Assert.False(Find("lever").activeSelf);
            Assert.False(Find("chest").activeSelf);

            Assert.False(choice.Answer(MultipleChoiceComponent.AnswerIndex.A));
            Assert.Equal(energyBefore - 2, energy.EnergyState.CurrentEnergy);
            Assert.True(choice.SceneRoot.WrongAnswerScreenOverlay.activeSelf);
            Assert.True(choice.Answer(MultipleChoiceComponent.AnswerIndex.B));
            Assert.True(Find("chest").activeSelf);
            Assert.Equal(0, completed);

            Assert.True(EventSystem.Tap(Find("chest")));
            Assert.True(Engine.RunUntil(() => completed == 1, 100));
        }

        /// <summary>
        /// The room shows the rope, the hook and the locked door; the rope and the hook combine
        /// into the grapple, which opens the door, and the open door finishes the room.
        /// </summary>
        private const string CombineGraph = @"{
            ""nodes"": [
                {""id"": ""room"", ""type"": ""scene""},
                {""id"": ""show"", ""type"": ""command"", ""command"": ""Display""},
                {""id"": ""rope"", ""type"": ""pickup"", ""item"": ""rope"", ""hint"": true},
                {""id"": ""hook"", ""type"": ""pickup"", ""item"": ""hook""},
                {""id"": ""rope_line"", ""type"": ""line"", ""text"": ""adv.line.rope""},
                {""id"": ""combine"", ""type"": ""combine""},
                {""id"": ""grapple"", ""type"": ""pickup"", ""item"": ""grapple""},
                {""id"": ""door"", ""type"": ""blocker"", ""item"": ""door"", ""text"": ""adv.door.locked"", ""checkpoint"": true},
                {""id"": ""done"", ""type"": ""complete""}
            ],
            ""links"": [
                [""room"", ""show""], [""show"", ""rope""], [""show"", ""hook""], [""show"", ""door""],
                [""rope"", ""rope_line""], [""rope"", ""combine""], [""hook"", ""combine""], [""combine"", ""grapple""],
                [""grapple"", ""door""], [""door"", ""done""], [""done"", ""room""]
            ]
        }";

        /// <summary>
        /// The room shows the lever and the key; pulling the lever says two lines, and once the
        /// lever is pulled and the key taken the gate puts a question; its right answer (B) shows
        /// the chest, which finishes the room.
        /// </summary>
        private const string GateGraph = @"{
            ""nodes"": [
                {""id"": ""room"", ""type"": ""scene""},
                {""id"": ""show"", ""type"": ""command"", ""command"": ""Display""},
                {""id"": ""lever"", ""type"": ""blocker"", ""item"": ""lever""},
                {""id"": ""key"", ""type"": ""pickup"", ""item"": ""key""},
                {""id"": ""creak"", ""type"": ""line"", ""text"": ""adv.line.creak""},
                {""id"": ""open"", ""type"": ""line"", ""text"": ""adv.line.open""},
                {""id"": ""gate"", ""type"": ""gate""},
                {""id"": ""ask"", ""type"": ""command"", ""command"": ""Display""},
                {""id"": ""quiz"", ""type"": ""choice"", ""text"": ""adv.quiz"", ""answers"": [""adv.a"", ""adv.b"", ""adv.c""], ""correct"": ""B"", ""energy"": 2},
                {""id"": ""reveal"", ""type"": ""command"", ""command"": ""Display""},
                {""id"": ""chest"", ""type"": ""pickup"", ""item"": ""chest""},
                {""id"": ""done"", ""type"": ""complete""}
            ],
            ""links"": [
                [""room"", ""show""], [""show"", ""lever""], [""show"", ""key""], [""lever"", ""creak""], [""creak"", ""open""],
                [""lever"", ""gate""], [""key"", ""gate""], [""gate"", ""ask""], [""ask"", ""quiz""], [""quiz"", ""reveal""],
                [""reveal"", ""chest""], [""chest"", ""done""], [""done"", ""room""]
            ]
        }";

        /// <summary>
        /// A new player's game with the bundled config, the chapter's adventure scene in the CDN,
        /// loaded as AdventureRoot loads it and started.
        /// </summary>
        private void StartAdventure(string graph = CombineGraph, string chapter = "001")
        {
            Engine.Reset();
            SignIn();
            WriteAdventureBundle(graph, chapter);
            SetupBinding();
            Get<IScheduler>().Init(Start);
            PublishServerConfig();
            Run(Get<IConfigService>().Init());
            injectionService.Inject(new InitConfigServicesCommand(null)).Execute();
            var gameState = Run(Get<IGameStateService>().Load());
            Get<SceneStateService>().Init(gameState.UserState);
            Get<EnergyStateService>().Init(gameState.UserState.EnergyState);
            Run(Get<AssetBundleService>().Init());

            new AdventureContext().Bind(binder);
            // The adventure scene of chapter 1 (the bundled config lists its hidden-object scenes).
            var sceneState = new SceneState { Id = chapter + "-06", Config = new SceneConfig { SceneId = chapter + "-06", ChapterId = chapter, ChapterNumber = int.Parse(chapter) } };
            var session = Get<AdventureSession>();
            session.Prepare(sceneState.Config);
            var loader = Get<SceneLoader>();
            Run(loader.Load<AdventureSceneController>(typeof(AdventureSceneRoot)));
            Run(loader.Load<SceneEffectOverlayController>(typeof(SceneEffectOverlayRoot)));
            Run(loader.Load<AdventureUIController>(typeof(AdventureUIRoot)));
            Run(loader.Load<AdventureUIMultipleChoiceController>(typeof(AdventureUIMultipleChoiceRoot)));
            injectionService.Inject(new global::Alsanor.Adv5.Adventure.PrepareSceneCommand()).Execute();
            session.Start(sceneState);
        }

        /// <summary>
        /// The scene's bundle: the adventure scene of the chapter and its graph.
        /// </summary>
        private void WriteAdventureBundle(string graph = CombineGraph, string chapter = "001")
        {
            var cdn = Path.Combine(Folder, "cdn");
            var sceneId = chapter + "-06";
            var bundle = Path.Combine(cdn, Platform.GetPlatformName(), "chapters", chapter, "scene-" + sceneId);
            Directory.CreateDirectory(Path.Combine(bundle, "assets"));
            File.WriteAllText(Path.Combine(bundle, "scenes.txt"), sceneId + "\n");
            File.WriteAllText(Path.Combine(bundle, "assets", sceneId + ".json"), graph);
            Environment.SetEnvironmentVariable(AssetBundleService.CdnFolderVariable, cdn);
        }

        private GameObject Find(string name)
        {
            return Get<AdventureSceneController>().SceneRoot.SceneParent
                .GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        private PickupComponent Pickup(string name)
        {
            return (PickupComponent)Get<AdventureSceneController>().SceneLookup[Find(name).GetComponent<AdventureSceneItem>()];
        }

        private static T Item<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        [Fact]
        public void A_gate_passes_only_once_every_required_item_is_in_and_then_hands_on()
        {
            var key = new InteractableComponent(Item<AdventureSceneItem>("key"), string.Empty, true, false);
            var lever = new InteractableComponent(Item<AdventureSceneItem>("lever"), string.Empty, true, false);
            var door = new InteractableComponent(Item<AdventureSceneItem>("door"), string.Empty, true, true);
            var next = new InteractableComponent(Item<AdventureSceneItem>("next"), string.Empty, true, false);
            door.AddCompleteCommand(new ActivateSimpleComponentCommand(next));

            var gate = new GateComponent();
            gate.SetRequirements(new List<InteractableComponent> { key, lever });
            gate.SetOutgoingComponent(door);
            var requirementsDone = new List<AdventureComponent>();
            key.OnComplete += requirementsDone.Add;
            lever.OnComplete += requirementsDone.Add;

            gate.AddRequiredComponent(key);
            gate.RemoveRequiredComponent(key);
            gate.AddRequiredComponent(lever);
            Assert.False(gate.IsCompleted);
            Assert.True(key.Item.IsVisible);

            gate.AddRequiredComponent(key);

            Assert.True(gate.IsCompleted);
            Assert.Equal(new AdventureComponent[] { key, lever }, requirementsDone);
            Assert.False(key.Item.IsVisible);
            Assert.False(lever.Item.IsVisible);
            Assert.True(door.IsCompleted);
            Assert.True(door.TrackingCheckpoint.IsTriggered);
            Assert.True(next.IsActive);
        }

        [Fact]
        public void An_adventure_round_counts_its_misses_and_a_replay_of_a_finished_scene_earns_no_rewards()
        {
            SetupBinding();
            var session = Get<AdventureSession>();
            var scene = new global::Alsanor.Adv5.Services.SceneState { Id = "001-02", Config = new global::Alsanor.Adv5.Services.SceneConfig { SceneId = "001-02" } };

            session.Start(scene);
            session.CountMissTap();
            session.AddReward(new global::Alsanor.Adv5.Services.RewardConfig());
            session.Finish();
            Assert.True(session.IsFinished);
            Assert.Equal(1, session.MissTaps);
            Assert.Single(session.Rewards());

            scene.Clues = global::Alsanor.Adv5.Core.SceneConstants.AdventureSceneCompletedCluesValue;
            session.Start(scene);
            session.AddReward(new global::Alsanor.Adv5.Services.RewardConfig());
            Assert.True(session.IsReplay);
            Assert.Equal(0, session.MissTaps);
            Assert.Empty(session.Rewards());
        }

        [Fact]
        public void A_time_attack_round_plays_its_items_three_at_a_time_until_all_are_found()
        {
            var items = Enumerable.Range(0, 6).Select(i => Item<HiddenObjectSceneItem>("item" + i)).ToList();
            var session = new TimeAttackSession();
            session.AddItems(items);

            Assert.Equal(items.Take(3), session.CurrentItems);
            session.Collect(items[0]);
            session.Collect(items[1]);
            Assert.False(session.CanSwap());
            session.Collect(items[2]);
            Assert.True(session.CanSwap());

            session.PickNextItems();
            Assert.Equal(items.Skip(3), session.CurrentItems);
            foreach (var item in items.Skip(3))
            {
                Assert.False(session.FoundAllItems());
                session.Collect(item);
            }

            Assert.True(session.FoundAllItems());
            Assert.False(session.CanSwap());
        }
    }
}
