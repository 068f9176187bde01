using System;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The challenges, from chapter 2 on and after their tutorial, with the bundled config
    /// (challenges.json): the tutorial's tasks are play a round (easy, 1 round, 50 coins, 1 pip),
    /// find 50 items (medium) and earn 500 coins in scenes (hard); the tutorial starts the
    /// challenge with 2 of its 10 pips.
    /// </summary>
    public partial class EconomyTests
    {
        [Fact]
        public void TheChallengesTutorialOpensTheTasksAndAFinishedTaskPaysItsReward()
        {
            // Chapter 2 reached (and the landmark tutorial, which it starts first, seen): the
            // island's arrival starts the challenges tutorial, each of whose steps waits for a tap
            // on the touch overlay; it leaves the tutorial's challenge open.
            var ui = StartOnTheIsland(beforeTheIsland: () =>
            {
                GiveChallengesPopupsTheirTaskSlots();
                Get<IGameStateService>().Save(() =>
                {
                    Get<SceneStateService>().Unlock("002-01");
                    Get<TutorialStateService>().SetHasSeenLandmarkTutorial();
                });
            });
            var challenges = Get<ChallengesStateService>();
            var currency = Get<CurrencyStateService>();
            Assert.True(Engine.RunUntil(() =>
            {
                var overlay = PathologicalGames.PoolManager.Pools["TouchOverlay"].transform;
                for (var i = 0; i < overlay.childCount; i++)
                    if (overlay.GetChild(i).gameObject.activeSelf) EventSystem.Tap(overlay.GetChild(i).gameObject);
                return Get<TutorialStateService>().HasSeenChallengesTutorial();
            }, 3000));
            // Its last step highlights the first task's action button and fades the spotlight out.
            var spotlight = Get<SceneLoader>().GetLoadedController<global::Alsanor.Adv5.Tutorial.SpotlightController>();
            Assert.True(Engine.RunUntil(() => spotlight.SceneRoot.HighlightMask.color.a == 0f, 300));
            Assert.Equal(2, challenges.GetCollectedTokenCount());
            var easy = AwaitPopup<ChallengesPopupController>().SceneRoot.TaskSlotViews[(int) ChallengeTaskDifficulty.Easy];
            Assert.True(easy.ActiveTaskView.gameObject.activeSelf);
            Assert.Equal("0/1", easy.ActiveTaskView.ProgressText.text);

            // A hidden-object round played (the popup closed): the easy task is done.
            PlayARoundFromTheChallenges();
            easy = OpenTheChallenges().SceneRoot.TaskSlotViews[(int) ChallengeTaskDifficulty.Easy];
            Assert.True(easy.FinishedState.gameObject.activeSelf);

            // Claimed: its coins and its pip; the slot waits for its next task.
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            Assert.True(EventSystem.Tap(easy.FinishedState.StateActionButton.gameObject));
            Assert.True(Engine.RunUntil(() => currency.GetUsersAmountOfType(CurrencyType.Coins) != coins, 300));
            Assert.Equal(coins + 50, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(2 + 1, challenges.GetCollectedTokenCount());
            Assert.IsType<AwaitingChallengeTask>(challenges.GetTaskByDifficulty(ChallengeTaskDifficulty.Easy));
        }

        [Fact]
        public void TheChallengesButtonsBadgeMarksTheNewTasks()
        {
            // Refreshed each second: the tutorial's tasks are new, which the badge marks with its "!".
            var badge = StartOnTheIslandAfterTheChallengesTutorial().SceneRoot.ChallengesButton.NotificationBadge;
            scheduler.Update(2);
            Engine.RunFrames(60);
            Assert.Equal("!", badge.Text.text);
            Assert.Equal(Vector3.one, badge.transform.localScale);
        }

        [Fact]
        public void TheClaimThatFillsTheChallengesPipsPaysItsPrizeAndStartsTheNextChallenge()
        {
            var ui = StartOnTheIslandAfterTheChallengesTutorial();
            var challenges = Get<ChallengesStateService>();
            var currency = Get<CurrencyStateService>();
            // One pip short of the challenge's 10.
            Get<IGameStateService>().Save(() => challenges.State.PipsCollected = 9);
            OpenTheChallenges();
            PlayARoundFromTheChallenges();
            var popup = OpenTheChallenges();
            var diamonds = currency.GetUsersAmountOfType(CurrencyType.Diamonds);

            var easy = popup.SceneRoot.TaskSlotViews[(int) ChallengeTaskDifficulty.Easy];
            Assert.True(EventSystem.Tap(easy.FinishedState.StateActionButton.gameObject));
            var shown = AwaitPopup<FullscreenRewardController>();
            Assert.Equal(diamonds + 10, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
            Assert.Equal(0, challenges.GetCollectedTokenCount());
            Assert.Equal(10, challenges.GetRequiredTokenCount());

            // The prize dismissed, the popup is back and can be closed.
            Assert.True(EventSystem.Tap(shown.SceneRoot.FullscreenRewardButton.gameObject));
            shown.SceneRoot.AnimationEventDispatcher.Action();
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(ChallengesPopupController), 300));
            Engine.RunFrames(60);
            Assert.True(EventSystem.Tap(popup.SceneRoot.CloseButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() != typeof(ChallengesPopupController), 300));
        }

        [Fact]
        public void ATasksActionButtonClosesThePopupAndShowsWhereTheTaskIsWorkedOn()
        {
            StartOnTheIslandAfterTheChallengesTutorial();
            var challenges = Get<ChallengesStateService>();
            // The medium task made "play discounted rounds", which the scene browser offers.
            Get<IGameStateService>().Save(() =>
                challenges.State.Tasks.First(task => task.Difficulty == ChallengeTaskDifficulty.Medium).TaskId = ChallengeTaskId.PlayDiscounted);
            challenges.Init(challenges.State);

            var popup = OpenTheChallenges();
            // Playing a round leads nowhere in particular: its slot has no action.
            Assert.False(popup.SceneRoot.TaskSlotViews[(int) ChallengeTaskDifficulty.Easy].ActiveTaskView.StateActionButton.gameObject.activeSelf);
            var medium = popup.SceneRoot.TaskSlotViews[(int) ChallengeTaskDifficulty.Medium].ActiveTaskView;
            Assert.True(EventSystem.Tap(medium.StateActionButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<SceneLoader>().GetLoadedController<global::Alsanor.Adv5.SceneBrowser.SceneBrowserController>() != null, 600));
            Assert.NotEqual(typeof(ChallengesPopupController), Get<PopupLoader>().GetTopControllerType());
        }

        /// <summary>
        /// A game on the island whose player has reached chapter 2 and seen the challenges
        /// tutorial (which starts the tutorial's challenge), as the island opens after it.
        /// </summary>
        private IslandUIController StartOnTheIslandAfterTheChallengesTutorial()
        {
            return StartOnTheIsland(beforeTheIsland: () =>
            {
                GiveChallengesPopupsTheirTaskSlots();
                Get<IGameStateService>().Save(() =>
                {
                    Get<SceneStateService>().Unlock("002-01");
                    Get<ChallengesStateService>().AddTutorialChallenge();
                    Get<TutorialStateService>().SetHasSeenChallengesTutorial();
                });
            });
        }

        /// <summary>
        /// The popup opened from the island's button, its task slots shown.
        /// </summary>
        private ChallengesPopupController OpenTheChallenges()
        {
            var ui = Get<SceneLoader>().GetLoadedController<IslandUIController>();
            Assert.True(EventSystem.Tap(ui.SceneRoot.ChallengesButton.Button.gameObject));
            var popup = AwaitPopup<ChallengesPopupController>();
            Assert.True(popup.SceneRoot.gameObject.activeSelf);
            return popup;
        }

        /// <summary>
        /// The popup closed, a hidden-object round of scene 001-01 ended as FinishSceneCommand
        /// settles it, and the island opened again with its UI, as the round's end opens it.
        /// </summary>
        private void PlayARoundFromTheChallenges()
        {
            Assert.True(EventSystem.Tap(Get<ChallengesPopupController>().SceneRoot.CloseButton.gameObject));
            Engine.RunFrames(30);
            new HiddenObjectContext().Bind(binder);
            Get<HiddenObjectSession>().Init(Get<SceneStateService>().GetScene("001-01"));
            Get<SceneScoring>().Start();
            injectionService.Inject(new FinishSceneCommand()).Execute();
            new HiddenObjectContext().Unbind(binder);
            Run(Get<SceneLoader>().Load<IslandController>(typeof(IslandRoot), UnityEngine.SceneManagement.LoadSceneMode.Single, false));
            Get<SceneLoader>().GetLoadedController<IslandUIController>().ShowUi();
            Engine.RunFrames(30);
        }

        /// <summary>
        /// The popup's scene holds a task slot per difficulty, in its order: art that the blank
        /// scene lacks, given to each such scene as it loads.
        /// </summary>
        private static void GiveChallengesPopupsTheirTaskSlots()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                foreach (var popup in scene.GetRootGameObjects().Select(go => go.GetComponent<ChallengesPopupRoot>()).Where(p => p != null))
                {
                    popup.TaskSlotViews = Enum.GetValues(typeof(ChallengeTaskDifficulty)).Cast<ChallengeTaskDifficulty>().Select(difficulty =>
                    {
                        var slot = (ChallengeTaskSlotView) Part(typeof(ChallengeTaskSlotView), popup.transform, "TaskSlot" + difficulty);
                        slot.Difficulty = difficulty;
                        return slot;
                    }).ToArray();
                }
            };
        }

        /// <summary>
        /// A view with its parts: each GameObject, text, image, button and nested view its fields
        /// name, under it.
        /// </summary>
        private static Component Part(Type type, Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            var part = go.AddComponent(type);
            if (part is Button button)
            {
                button.image = go.AddComponent<Image>();
            }

            foreach (var field in type.GetFields().Where(f => f.DeclaringType == type))
            {
                if (field.FieldType == typeof(GameObject))
                {
                    var child = new GameObject(field.Name, typeof(RectTransform));
                    child.transform.SetParent(go.transform);
                    field.SetValue(part, child);
                }
                else if (field.FieldType == typeof(AnimationCurve))
                {
                    field.SetValue(part, new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f)));
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(part, Part(field.FieldType, go.transform, field.Name));
                }
            }

            return part;
        }
    }
}
