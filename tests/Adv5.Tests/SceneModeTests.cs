using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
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
    /// The other scene modes: an adventure scene played through its graph (the scene and the graph
    /// that its graph owner holds from the scene's file in its bundle in the CDN, the sub-scenes
    /// loaded as AdventureRoot lists them with the bindings of AdventureContext), the rules of its
    /// parts, and the time-attack item queue.
    /// </summary>
    public partial class SceneModeTests : SceneTestGame
    {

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
            Assert.Equal("A sturdy rope.", ui.SceneRoot.NotesText.text);
            Assert.True(EventSystem.Tap(Find("hook")));
            Assert.True(Engine.RunUntil(() => hook.IsCompleted, 100));

            // The rope dragged out of its slot beside every item is no use and shows as not valid;
            // onto the hook it makes the grapple.
            DragSlot(rope, new Vector2(Screen.width - 5, 5));
            Assert.True(ui.SceneRoot.DragNotValidIcon.gameObject.activeSelf);
            Assert.False(door.IsCompleted);
            var grapple = rope.CombinableResult;
            DragSlot(rope, SlotPoint(hook));
            Assert.Equal(new[] { grapple }, slots.GetCollectedPickups());

            // The grapple opens the door, and the door finishes the scene.
            DragSlot(grapple, Find("door").transform.position);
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
            StartAdventure(GateItems, GateGraph);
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

        private static readonly string[] CombineItems = { "rope", "hook", "grapple", "door" };

        /// <summary>
        /// The room (the scene's root, reference 0) shows the rope, the hook and the locked door
        /// (references 1 to 4 are the items); the rope and the hook combine into the grapple,
        /// which opens the door, and the open door finishes the room. The door's feedback is what
        /// it says while it is locked.
        /// </summary>
        private const string CombineGraph = @"{
            ""nodes"": [
                {""$type"": ""SceneNode"", ""Scene"": 0},
                {""$type"": ""CommandNode"", ""Type"": ""Display""},
                {""$type"": ""PickupNode"", ""AdventureSceneItem"": 1, ""HasHint"": true},
                {""$type"": ""PickupNode"", ""AdventureSceneItem"": 2},
                {""$type"": ""LineNode"", ""LocalizationString"": ""adv.line.rope""},
                {""$type"": ""CombinePickupsNode""},
                {""$type"": ""PickupNode"", ""AdventureSceneItem"": 3},
                {""$type"": ""BlockerNode"", ""AdventureSceneItem"": 4, ""IsTrackingCheckpoint"": true},
                {""$type"": ""CompleteSceneNode""},
                {""$type"": ""SimpleFeedbackNode"", ""FeedbackEntries"": [
                    {""SceneItem"": 4, ""FeedbackSteps"": [{""Blocker"": 4, ""Lines"": [""adv.door.locked""]}]}]}
            ],
            ""connections"": [[0, 1], [1, 2], [1, 3], [1, 7], [2, 4], [2, 5], [3, 5], [5, 6], [6, 7], [7, 8], [8, 0]]
        }";

        private static readonly string[] GateItems = { "lever", "key", "chest" };

        /// <summary>
        /// The room shows the lever and the key; pulling the lever says two lines, and once the
        /// lever is pulled and the key taken the gate puts a question; its right answer (B) shows
        /// the chest, which finishes the room.
        /// </summary>
        private const string GateGraph = @"{
            ""nodes"": [
                {""$type"": ""SceneNode"", ""Scene"": 0},
                {""$type"": ""CommandNode"", ""Type"": ""Display""},
                {""$type"": ""BlockerNode"", ""AdventureSceneItem"": 1},
                {""$type"": ""PickupNode"", ""AdventureSceneItem"": 2},
                {""$type"": ""LineNode"", ""LocalizationString"": ""adv.line.creak""},
                {""$type"": ""LineNode"", ""LocalizationString"": ""adv.line.open""},
                {""$type"": ""GateNode""},
                {""$type"": ""CommandNode"", ""Type"": ""Display""},
                {""$type"": ""MultipleChoiceNode"", ""Question"": ""adv.quiz"", ""Answers"": [""adv.a"", ""adv.b"", ""adv.c""], ""CorrectAnswer"": ""B"", ""EnergyPerIncorrectAnswer"": 2},
                {""$type"": ""CommandNode"", ""Type"": ""Display""},
                {""$type"": ""PickupNode"", ""AdventureSceneItem"": 3},
                {""$type"": ""CompleteSceneNode""}
            ],
            ""connections"": [[0, 1], [1, 2], [1, 3], [2, 4], [4, 5], [2, 6], [3, 6], [6, 7], [7, 8], [8, 9], [9, 10], [10, 11], [11, 0]]
        }";

        /// <summary>
        /// A new player's game with the bundled config, chapter 1's adventure scene in the CDN,
        /// loaded under the loading screen as AdventureRoot loads it, and started.
        /// </summary>
        private void StartAdventure(string[] items = null, string graph = CombineGraph)
        {
            StartGame();
            WriteAdventureScene(items ?? CombineItems, graph);
            WriteBundleFile("chapters/001/chapter-001-locale", "Assets/Content/locales/en/chapter-001/jj-chapter-001-adventure.json",
                "{\"adv.line.rope\": \"A sturdy rope.\"}");
            new AdventureContext().Bind(binder);
            // The adventure scene of chapter 1 (the bundled config lists its hidden-object scenes).
            var sceneState = new SceneState { Id = "001-06", Config = new SceneConfig { SceneId = "001-06", ChapterId = "001", ChapterNumber = 1 } };
            var session = Get<AdventureSession>();
            session.Prepare(sceneState.Config);
            var loader = Get<SceneLoader>();
            // The boot's loading screen, which every scene of the game is loaded under.
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            Run(loader.Load<AdventureSceneController>(typeof(AdventureSceneRoot)));
            Run(loader.Load<SceneEffectOverlayController>(typeof(SceneEffectOverlayRoot)));
            Run(loader.Load<AdventureUIController>(typeof(AdventureUIRoot)));
            Run(loader.Load<AdventureUIMultipleChoiceController>(typeof(AdventureUIMultipleChoiceRoot)));
            injectionService.Inject(new global::Alsanor.Adv5.Adventure.PrepareSceneCommand()).Execute();
            session.Start(sceneState);
        }

        /// <summary>
        /// Chapter 1's adventure scene 001-06: the items, and on the scene's root the graph owner
        /// that holds the graph, whose references are the root and the items.
        /// </summary>
        private void WriteAdventureScene(string[] items, string graph)
        {
            var references = new[] { "{\"ref\": \"Scene_Root\"}" }.Concat(items.Select(item => "{\"ref\": \"Scene_Root/" + item + "\"}"));
            var owner = "\"BehaviourTreeOwner\": {\"_serializedGraph\": " + graph + ", \"_objectReferences\": [" + string.Join(", ", references) + "]}";
            WriteScene("001-06", SceneFile(ScreenPicture, items.Select(item => Item(item, "AdventureSceneItem")), owner));
        }

        private GameObject Find(string name)
        {
            return Get<AdventureSceneController>().SceneRoot.SceneParent
                .GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        /// <summary>
        /// The finger drags the pickup's inventory slot to a point of the screen, as the player does.
        /// </summary>
        private void DragSlot(PickupComponent pickup, Vector2 to)
        {
            var press = EventSystem.Press(SlotOf(pickup), SlotPoint(pickup));
            EventSystem.Move(press, to);
            EventSystem.Release(press);
        }

        private Vector2 SlotPoint(PickupComponent pickup)
        {
            return EventSystem.ScreenPoint(SlotOf(pickup));
        }

        private GameObject SlotOf(PickupComponent pickup)
        {
            return Get<AdventureUIController>().SceneRoot.SingleSlots.First(view => Get<SlotsController>().GetController(view).Pickup == pickup).gameObject;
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
