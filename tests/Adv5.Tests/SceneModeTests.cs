using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.TimeAttack;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The rules of the other scene modes that are in the build so far: an adventure gate (a
    /// blocker with required items) and the time-attack item queue.
    /// </summary>
    public class SceneModeTests : TestGame
    {
        public SceneModeTests() : base(bind: false)
        {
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

        private static AdventureSceneItem TapItem(string name)
        {
            var item = Item<AdventureSceneItem>(name);
            item.Collider = item.gameObject.AddComponent<BoxCollider2D>();
            return item;
        }

        [Fact]
        public void An_adventure_graph_picks_up_two_items_combines_them_opens_the_blocker_and_finishes()
        {
            SetupBinding();
            var injection = Get<global::Alsanor.Adv5.Core.InjectionService>();
            var slots = Get<SlotsController>();
            var scene = Get<AdventureSceneController>();

            var combine = injection.Inject(new SimpleCombinePickupsComponent());
            combine.Init(new SimpleCombinePickup { SceneItem = TapItem("rope") }, new SimpleCombinePickup { SceneItem = TapItem("hook") },
                new SimpleCombinePickup { SceneItem = TapItem("grapple") }, true);
            var door = injection.Inject(new SimpleBlockerComponent(TapItem("door"), string.Empty, true, true));
            var finish = new AdventureComponent();
            var rope = combine.Pickups[0];
            var hook = combine.Pickups[1];
            var grapple = combine.Pickups[2];
            door.SetRequirement(grapple);
            combine.AddCompleteCommand(new ActivateSimpleComponentCommand(door));
            door.AddCompleteCommand(new ActivateSimpleComponentCommand(finish));
            scene.Register(rope);
            scene.Register(door);

            combine.Begin();
            Assert.True(scene.IsValidSceneItem(rope.Item));
            Assert.False(scene.IsValidSceneItem(door.Item));
            slots.Collect(rope);
            rope.Complete();
            Assert.False(slots.Combine(rope, hook));
            slots.Collect(hook);
            hook.Complete();

            Assert.True(slots.Combine(rope, hook));
            Assert.Equal(new[] { grapple }, slots.GetCollectedPickups());
            Assert.True(combine.IsCompleted);
            Assert.True(door.IsActive && door.Item.Collider.enabled);
            Assert.Same(door.Item, scene.ActiveItem);

            Assert.False(door.TryUse(rope));
            Assert.True(door.TryUse(grapple));
            Assert.True(door.TrackingCheckpoint.IsTriggered);
            Assert.True(finish.IsActive);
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
