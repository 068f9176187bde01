using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Puzzle;
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// A hidden-object round of scene 001-01 through the game's own scenes and commands: the scene
    /// comes from its scene file in its asset bundle in the CDN, the scoring, difficulty and chest
    /// values from the bundled config. The round's sub-scenes are loaded as HiddenObjectRoot lists
    /// them, with the bindings of HiddenObjectContext.
    /// </summary>
    public partial class ScenePlayTests : SceneTestGame
    {
        /// <summary>
        /// Scene 001-01: five items asked for at no stars (three of difficulty 1, two of
        /// difficulty 2), one of difficulty 3 and the scene's clues.
        /// </summary>
        public ScenePlayTests()
        {
            WriteScene("001-01", HiddenObjectScene(ScreenPicture, new Dictionary<string, int>
            {
                { "cup", 1 }, { "lamp", 1 }, { "book", 1 }, { "vase", 2 }, { "clock", 2 }, { "hat", 3 }
            }, "clue_001_01_a", "clue_001_01_b"));
        }

        [Fact]
        public void FindingEveryItemOfAHiddenObjectSceneCompletesItWithTheConfiguredScore()
        {
            StartRound();
            var session = Get<HiddenObjectSession>();
            Assert.Equal(new[] { "cup", "lamp", "book", "vase", "clock", "clue_001_01_a" },
                session.AllItems.Select(item => item.name).OrderBy(Order).ToArray());
            Assert.False(FindInScene("hat").GetComponent<SceneItem>().Collider.enabled);

            foreach (var name in new[] { "cup", "lamp", "book", "vase", "clock" })
            {
                Assert.True(EventSystem.Tap(FindInScene(name)));
            }

            // Item score by difficulty (100, 150) times the streak: 100 + 200 + 300 + 600 + 750.
            Assert.Equal(1950, Get<SceneScoring>().GetBaseScore());
            Assert.Equal(6, Get<BonusBarViewController>().CurrentBonus);
            Assert.False(session.FinishedScene);

            EventSystem.Tap(FindInScene("clue_001_01_a"));
            Assert.True(session.FinishedScene);
            Assert.True(session.HasFoundClue && session.EarnsPerfectBonus);
            Assert.False(Get<SceneScoring>().IsActive);
            // 1950 + the clue at x6 (600), then the time, hint and accuracy bonuses 1000 + 500 + 500.
            Assert.Equal(4550, Get<SceneScoring>().GetTotalScore());
            // A coin per 100 points and the streak bonus of a perfect round.
            Assert.Equal(45 + 20, Get<SceneScoring>().TotalCoins().Amount);
            Assert.Single(session.ItemsWithChests);
        }

        [Fact]
        public void AWrongTapCostsTheAccuracyPenaltyAndTheStreak()
        {
            StartRound();
            var session = Get<HiddenObjectSession>();
            var scoring = Get<SceneScoring>();
            var bonusBar = Get<BonusBarViewController>();
            EventSystem.Tap(FindInScene("cup"));
            EventSystem.Tap(FindInScene("lamp"));
            Assert.Equal(3, bonusBar.CurrentBonus);

            // The hat is in the scene but not asked for.
            EventSystem.Tap(FindInScene("hat"));
            Assert.Equal(1, session.MissedTouches);
            Assert.Equal(1, bonusBar.CurrentBonus);
            Assert.Equal(500 - 50, scoring.GetAccuracyBonus());
            Assert.True(FindInScene("hat").activeSelf);
            Assert.Equal(2, session.ItemsFound);
            Assert.False(session.EarnsPerfectBonus);

            EventSystem.Tap(FindInScene("book"));
            Assert.Equal(100 + 200 + 100, scoring.GetBaseScore());
        }

        [Fact]
        public void AHintShowsAnItemStillToFind()
        {
            StartRound();
            var ui = Get<HiddenObjectUIController>();
            var hints = Get<HintButtonViewController>();
            EventSystem.Tap(FindInScene("cup"));

            Assert.True(EventSystem.Tap(ui.SceneRoot.HintButton.HintButton.gameObject));
            Assert.NotNull(hints.ItemToHint);
            Assert.True(Get<HiddenObjectSession>().IsItemToFind(hints.ItemToHint));
            Assert.False(hints.HintButtonIsActive);
            Assert.Equal(1, Get<HiddenObjectSession>().HintsUsed);
            Assert.Equal(500 - 250, Get<SceneScoring>().GetHintBonus());
            Engine.RunFrames(15);
            var marker = ui.SceneRoot.Hint.transform.parent.GetComponentsInChildren<global::Alsanor.Adv5.PennyHunt.HintView>()
                .Single(view => view.gameObject.activeSelf);
            Assert.Equal((Vector2)hints.ItemToHint.Item.transform.position, (Vector2)marker.transform.position);
        }

        [Fact]
        public void TheDialogueAfterAHiddenObjectSceneWithAClueFoundPlaysItsLinesInOrder()
        {
            // The lines' texts, in the chapter's locale bundle, which the round loads.
            WriteBundleFile("chapters/001/chapter-001-locale", "Assets/Content/locales/en/chapter-001/jj-chapter-001-dialogues.json",
                "{ \"dlg.001.a\": \"We found it!\", \"dlg.001.b\": \"A clue at last.\", \"dlg.001.c\": \"They went on.\" }");
            StartRound();
            foreach (var name in new[] { "cup", "lamp", "book", "vase", "clock", "clue_001_01_a" })
            {
                EventSystem.Tap(FindInScene(name));
            }

            // The chapter's dialogue set as its bundle gives it.
            var clues = Get<SceneStateService>().GetScene("001-01").Clues;
            Get<DialogueConfigService>().SetDialogueSet("001", new[]
            {
                Line(1, clues, "After", "june", "dlg.001.a"),
                Line(2, clues, "After", "june", "dlg.001.other_scene"),
                Line(1, clues, "After", "talbot", "dlg.001.b"),
                Line(1, clues, "Before", "june", "dlg.001.before"),
                Line(1, clues, "After", "narrator", "dlg.001.c")
            });

            // The end of the round: the clue-found animation, skipped with a tap.
            var complete = Get<SceneCompleteController>().SceneRoot;
            Assert.True(Engine.RunUntil(() => complete.ClueFoundView.gameObject.activeInHierarchy, 200));
            Assert.True(EventSystem.Tap(complete.TouchBlocker.gameObject));

            var ui = Get<DialogueUIController>();
            var sceneParent = Get<HiddenObjectSceneController>().SceneRoot.SceneParent.gameObject;
            var shown = new List<string>();
            for (var i = 0; i < 3; i++)
            {
                Assert.True(Engine.RunUntil(() => ui.SceneRoot.gameObject.activeInHierarchy, 30));
                Assert.False(sceneParent.activeSelf);
                shown.Add(ui.SceneRoot.SpeechBubbleText.text);
                EventSystem.Tap(ui.SceneRoot.TouchBlocker.gameObject);
                Engine.RunFrames(2);
            }

            Assert.Equal(new[] { "We found it!", "A clue at last.", "They went on." }, shown);
            Assert.False(ui.SceneRoot.gameObject.activeSelf);
            Assert.True(sceneParent.activeSelf);

            // Then the round's result.
            var highscore = Get<SceneHighscoreController>().SceneRoot;
            Assert.True(Engine.RunUntil(() => highscore.gameObject.activeInHierarchy, 30));
            Assert.Equal("4550", highscore.HighscoreView.ScoreTally.ScoreText.text);
        }

        [Fact]
        public void ANewPlayersPhotobookOpensWithTheBundledDefaults()
        {
            StartGame();

            var loader = Get<SceneLoader>();
            injectionService.Inject(new global::Alsanor.Adv5.Island.OpenPhotobookCommand(null)).Execute();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Island.PhotobookController>() != null &&
                loader.GetLoadedController<global::Alsanor.Adv5.Island.PhotobookController>().SceneRoot.IndexPage.activeInHierarchy, 60));
        }

        [Fact]
        public void APhotoOfThePhotobookOpensItsPageAndItsPuzzleWhichCompletesWhenEveryPieceIsInPlace()
        {
            StartGame();
            // A photo of four pieces (as the game's puzzle template of four) whose card the player
            // has collected: its puzzle is unlocked. (virginia_1 is the photo a new player collects
            // for first, as the state's migration sets it.)
            var photo = new PhotoConfig { PhotoId = "virginia_1", CharacterId = "virginia", ChapterNumber = 1, CardsRequired = 1, PuzzlePieces = 4 };
            Get<PhotoConfigService>().Init(new List<PhotoConfig> { photo });
            var photobook = Get<PhotobookStateService>();
            Get<IGameStateService>().Save(() => photobook.IncreaseCards(photo));
            Assert.Equal(1, photobook.UnfinishedPuzzles);

            var loader = Get<SceneLoader>();
            injectionService.Inject(new global::Alsanor.Adv5.Island.OpenPhotobookCommand(null)).Execute();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Island.PhotobookController>() != null &&
                loader.GetLoadedController<global::Alsanor.Adv5.Island.PhotobookController>().SceneRoot.gameObject.activeSelf, 60));
            var root = loader.GetLoadedController<global::Alsanor.Adv5.Island.PhotobookController>().SceneRoot;
            Assert.True(root.IndexPage.activeSelf);

            // The index's card of the photo opens its page and its puzzle.
            var card = root.IndexPage.GetComponentsInChildren<global::Alsanor.Adv5.Island.PhotobookPhotoCardView>().Single();
            Assert.True(EventSystem.Tap(card.Button.gameObject));
            Assert.True(root.DetailPage.gameObject.activeSelf);
            Assert.Equal("1/1", root.DetailPage.PhotobookRequirementsView.RequirementCounterText.text);
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<PuzzleController>() != null &&
                loader.GetLoadedController<PuzzleController>().SceneRoot.StartPuzzleCanvas.gameObject.activeSelf, 60));
            var puzzle = loader.GetLoadedController<PuzzleController>();
            Assert.True(EventSystem.Tap(puzzle.SceneRoot.StartPuzzleButton.gameObject));
            Assert.Equal(4, puzzle.Pieces.Count());

            // A piece dropped away from its place stays loose; dropped near it, it snaps there.
            var first = puzzle.Pieces.First();
            Drag(puzzle, first, puzzle.GetPlace(first) + new Vector3(PuzzleController.SnapDistance * 3, 0, 0));
            Assert.False(puzzle.IsCompleted);
            foreach (var piece in puzzle.Pieces.ToList())
            {
                Drag(puzzle, piece, puzzle.GetPlace(piece) + new Vector3(5, -5, 0));
            }

            Assert.True(puzzle.IsCompleted);
            Assert.True(photobook.IsPhotoCompleted("virginia_1"));
            Assert.Equal(0, photobook.UnfinishedPuzzles);
            Assert.True(puzzle.SceneRoot.CompletedPhoto.gameObject.activeSelf);
        }

        /// <summary>
        /// A drag over the puzzle from the piece to the point, at their screen points through the
        /// puzzle canvas's camera, as the touch receiver hands it on.
        /// </summary>
        private static void Drag(PuzzleController puzzle, PuzzlePiece piece, Vector3 to)
        {
            var receiver = puzzle.SceneRoot.TouchInteractionReceiver;
            var camera = puzzle.SceneRoot.Canvas.worldCamera;
            var view = puzzle.SceneRoot.PuzzleBoard.GetComponentsInChildren<PuzzlePieceView>(true)
                .First(v => v.name == "PuzzlePiece_" + piece.Id);
            var from = RectTransformUtility.WorldToScreenPoint(camera, view.transform.position);
            var toScreen = RectTransformUtility.WorldToScreenPoint(camera, to);
            receiver.OnBeginDrag(new PointerEventData(null) { position = from, pressPosition = from });
            receiver.OnDrag(new PointerEventData(null) { position = toScreen, delta = toScreen - from });
            receiver.OnEndDrag(new PointerEventData(null) { position = toScreen });
        }

        private static DialogueLineConfig Line(int scene, int clue, string type, string speaker, string key)
        {
            return JsonUtility.FromJson<DialogueLineConfig>(string.Format(
                "{{\"scene\": {0}, \"clue\": {1}, \"type\": \"{2}\", \"speaker\": \"{3}\", \"identifier\": \"{4}\"}}",
                scene, clue, type, speaker, key));
        }

        /// <summary>
        /// The game, and scene 001-01's round loaded and started from the tap-to-start screen.
        /// </summary>
        private void StartRound()
        {
            StartGame();
            new HiddenObjectContext().Bind(binder);
            Get<HiddenObjectSession>().Init(Get<SceneStateService>().GetScene("001-01"));
            var loader = Get<SceneLoader>();
            // The boot's loading screen, which every scene of the game is loaded under.
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            Run(loader.Load<HiddenObjectSceneController>(typeof(HiddenObjectSceneRoot)));
            Run(loader.Load<HiddenObjectUIController>(typeof(HiddenObjectUIRoot)));
            Run(loader.Load<HiddenObjectTapToStartController>(typeof(HiddenObjectTapToStartRoot)));
            Run(loader.Load<DialogueSceneController>(typeof(DialogueSceneRoot)));
            Run(loader.Load<DialogueUIController>(typeof(DialogueUIRoot)));
            Run(loader.Load<SceneCompleteController>(typeof(SceneCompleteRoot)));
            Run(loader.Load<SceneHighscoreController>(typeof(SceneHighscoreRoot)));
            Get<HiddenObjectSceneController>().PrepareScene();

            injectionService.Inject(new TapToStartSceneCommand()).Execute();
            Assert.True(EventSystem.Tap(Get<HiddenObjectTapToStartController>().SceneRoot.StartButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<SceneScoring>().IsActive, 100));
        }

        private GameObject FindInScene(string name)
        {
            return Get<HiddenObjectSceneController>().SceneRoot.SceneParent
                .GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        private static int Order(string name)
        {
            return Array.IndexOf(new[] { "cup", "lamp", "book", "vase", "clock", "clue_001_01_a" }, name);
        }
    }
}
