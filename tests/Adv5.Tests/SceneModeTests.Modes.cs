using System;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Services.SpotTheDifference;
using Alsanor.Adv5.SpotTheDifference;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// Spot-the-difference and time attack started by their own commands from the island (its
    /// HUD and loading screen loaded as the start loads them), played to their end and back.
    /// </summary>
    public partial class SceneModeTests
    {
        [Fact]
        public void A_spot_the_difference_round_started_by_its_command_ends_when_its_differences_are_found_and_returns_to_the_island()
        {
            var loader = StartSpotTheDifferenceRound();
            var state = Get<SpotTheDifferenceStateService>();
            var session = Get<SpotTheDifferenceSession>();
            var scene = Get<SpotTheDifferenceSceneController>();
            var items = scene.SceneRoot.SceneParent.GetComponentsInChildren<HiddenObjectSceneItem>(true);
            // Five items of the scene are drawn, two of them (one of star 0, one of star 1) differ.
            Assert.Equal(5, items.Count(item => item.IsVisible));
            var differences = items.Where(item => item.IsVisible && item.Collider.enabled).ToList();
            Assert.Equal(new[] { 0, 1 }, differences.Select(item => item.Difficulty).OrderBy(d => d));

            var receiver = scene.SceneRoot.TouchInteractionReceiver;
            receiver.OnPointerClick(new PointerEventData(null) { position = new Vector2(Screen.width / 4f, 5) });
            foreach (var item in differences)
            {
                receiver.OnPointerClick(new PointerEventData(null) { position = scene.SceneRoot.LeftCamera.WorldToScreenPoint(item.transform.position) });
            }

            Assert.Equal(2, session.DifferencesFound);
            Assert.True(session.FoundAllItems());
            // Scored by the tier: 100 a difference, the accuracy bonus less one miss; the try is used.
            var scoring = Get<global::Alsanor.Adv5.SpotTheDifference.SceneScoring>();
            Assert.Equal(200, scoring.BaseScore);
            Assert.Equal(450, scoring.GetAccuracyBonus());
            Assert.Equal(SpotTheDifferenceStateService.TriesPerScene - 1, state.GetRemainingTries());
            Assert.Equal(1, state.GetCurrentTier());
            // The round's popup, confirmed, leads back to the island.
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>() != null &&
                loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>().SceneRoot.gameObject.activeSelf, 200));
            var popup = loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>();
            Assert.True(EventSystem.Tap(popup.SceneRoot.ConfirmButton.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Island.IslandController>() != null, 600));
            Assert.Null(loader.GetLoadedController<SpotTheDifferenceController>());
        }

        [Fact]
        public void A_spot_the_difference_round_whose_time_runs_out_ends_scored_for_what_was_found_without_a_new_tier()
        {
            var loader = StartSpotTheDifferenceRound();
            var state = Get<SpotTheDifferenceStateService>();
            var scene = Get<SpotTheDifferenceSceneController>();
            var difference = scene.SceneRoot.SceneParent.GetComponentsInChildren<HiddenObjectSceneItem>(true)
                .First(item => item.IsVisible && item.Collider.enabled);
            scene.SceneRoot.TouchInteractionReceiver.OnPointerClick(new PointerEventData(null) { position = scene.SceneRoot.LeftCamera.WorldToScreenPoint(difference.transform.position) });

            // Its two minutes up, the round ends with one of its two differences found.
            var scheduler = Get<IScheduler>();
            for (var second = 0; second <= 120; second++) scheduler.Update(1);
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>() != null, 200));
            Assert.Equal(1, Get<SpotTheDifferenceSession>().DifferencesFound);
            Assert.Equal(Get<global::Alsanor.Adv5.SpotTheDifference.SceneScoring>().GetTotalScore(), state.GetTotalScore());
            Assert.Equal(SpotTheDifferenceStateService.TriesPerScene - 1, state.GetRemainingTries());
            Assert.Equal(0, state.GetCurrentTier());
        }

        [Fact]
        public void The_events_popup_from_the_islands_play_button_reset_then_played_starts_one_round_of_the_events_first_scene()
        {
            // The event's first scene, 061-01, as the operator publishes it; in the developer's
            // spot-the-difference mode the island's play button opens the event's popup.
            var loader = StartModeGame("061-01", new Rect(-2.5f, -2f, 5f, 4f), Tiers);
            var scenes = Get<SceneConfigService>();
            scenes.Init(scenes.Configs.Concat(new[] { new SceneConfig { SceneId = "061-01" } }).ToList());
            PlayerPrefsUtil.SetBool(PlayerPrefsConstants.SpotTheDifferenceModeDev, true);
            Assert.True(EventSystem.Tap(loader.GetLoadedController<global::Alsanor.Adv5.IslandUI.IslandUIController>().SceneRoot.PlayButton.Button.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<StartSpotTheDifferenceController>() != null &&
                loader.GetLoadedController<StartSpotTheDifferenceController>().SceneRoot.gameObject.activeSelf, 300));
            var popup = loader.GetLoadedController<StartSpotTheDifferenceController>().SceneRoot;
            // A new player's event has not started: the reset starts it at its first scene.
            Assert.True(popup.FinishedPanel.activeSelf);
            Assert.True(EventSystem.Tap(popup.ResetButton.gameObject));
            Assert.True(popup.ActivePanel.activeSelf);
            Assert.Equal("1/19", popup.SceneIndexLabel.text);

            var energy = Get<EnergyStateService>().EnergyState.CurrentEnergy;
            Assert.True(EventSystem.Tap(popup.PlayButton.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SpotTheDifferenceTapToStartController>() != null &&
                loader.GetLoadedController<SpotTheDifferenceTapToStartController>().SceneRoot.gameObject.activeSelf, 300));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<SpotTheDifferenceSceneRoot>());
            Assert.Equal(energy - Get<EnergyStateService>().GetEnergyPerScene(), Get<EnergyStateService>().EnergyState.CurrentEnergy);
            Assert.Equal("061-01", Get<SpotTheDifferenceSession>().SceneConfig.SceneId);
        }

        private const string Tiers = "{\"club_events\": [{\"mode_std\": [{\"tier_number\": 0, \"differences\": 2, \"objects\": 5, " +
            "\"star_0_diff\": 1, \"star_1_diff\": 1, \"sc_item_base\": 100, \"sc_mbonus_acc\": 500, \"sc_penalty_acc\": 50}]}]}";

        /// <summary>
        /// Scene 001-04's round, with the tiers as the server's club events config sends them,
        /// started by its command and its tap to start. The picture lies where the cameras of the
        /// round's scene root look (blank cameras: at the origin, five units up and down).
        /// </summary>
        private SceneLoader StartSpotTheDifferenceRound()
        {
            var loader = StartModeGame("001-04", new Rect(-2.5f, -2f, 5f, 4f), Tiers);
            injectionService.Inject(new global::Alsanor.Adv5.Island.PlaySpotTheDifferenceSceneCommand("001-04", 0)).Execute();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SpotTheDifferenceTapToStartController>() != null &&
                loader.GetLoadedController<SpotTheDifferenceTapToStartController>().SceneRoot.gameObject.activeSelf, 300));
            Assert.True(EventSystem.Tap(Get<SpotTheDifferenceTapToStartController>().SceneRoot.StartButton.gameObject));
            return loader;
        }

        [Fact]
        public void A_time_attack_round_started_by_its_command_ends_on_time_and_returns_to_the_island()
        {
            // The time attack config as the server sends it: a ten-second round, nine items of
            // star levels 0 to 4 to find, the streak draining after a minute.
            var loader = StartModeGame("013-02", ScreenPicture, "{\"time_attack\": [{\"general\": {\"round_duration\": 10}, " +
                "\"boni\": {\"item_scores\": [100, 200, 300, 400, 500], \"chain\": {\"times\": [60000, 60000, 60000, 60000, 60000, 60000]}}, " +
                "\"difficulties\": [{\"tier\": 0, \"items\": [0, 0, 1, 1, 2, 2, 3, 3, 4]}]}]}");
            // The round's scene, which the bundled config (chapter 1 only) does not list, and its
            // items' names in the chapter's locale bundle.
            var scenes = Get<SceneConfigService>();
            var config = new SceneConfig { SceneId = "013-02", ChapterId = "013" };
            scenes.Init(scenes.Configs.Concat(new[] { config }).ToList());
            WriteBundleFile(config.ChapterLocalesAssetBundleName(),
                config.LocalesHiddenObjectSceneItemsAssetName(Get<LocalisationService>().CurrentBundleLocale), "{\"item0\": \"Lantern\"}");

            injectionService.Inject(new global::Alsanor.Adv5.TimeAttack.PlayTimeAttackCommand()).Execute();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.TimeAttack.TimeAttackTapToStartController>() != null &&
                loader.GetLoadedController<global::Alsanor.Adv5.TimeAttack.TimeAttackTapToStartController>().SceneRoot.gameObject.activeSelf, 300));
            Assert.True(EventSystem.Tap(Get<global::Alsanor.Adv5.TimeAttack.TimeAttackTapToStartController>().SceneRoot.StartButton.gameObject));
            var session = Get<global::Alsanor.Adv5.TimeAttack.TimeAttackSession>();
            // Three items of the config's star levels are asked for at a time.
            Assert.Equal(3, session.CurrentItems.Count);
            Assert.All(session.CurrentItems, item => Assert.True(item.IsVisible && item.Collider.enabled));
            // Each find scores its star level's points times the streak, which each find raises.
            var receiver = Get<global::Alsanor.Adv5.TimeAttack.TimeAttackSceneController>().SceneRoot.TouchInteractionReceiver;
            var found = session.CurrentItems.Cast<HiddenObjectSceneItem>().Take(2).ToList();
            foreach (var item in found)
                receiver.OnPointerClick(new PointerEventData(null) { position = item.transform.position });
            var scoring = Get<global::Alsanor.Adv5.TimeAttack.SceneScoring>();
            Assert.Equal(new[] { 100, 200, 300, 400, 500 }[found[0].Difficulty] + 2 * new[] { 100, 200, 300, 400, 500 }[found[1].Difficulty], scoring.GetBaseScore());
            Assert.Equal(3, Get<global::Alsanor.Adv5.TimeAttack.BonusBarViewController>().CurrentBonus);
            // The third find brings the next three, whose names the names bar shows once its swap has run.
            var third = session.CurrentItems.Cast<HiddenObjectSceneItem>().Except(found).Single();
            receiver.OnPointerClick(new PointerEventData(null) { position = third.transform.position });
            var names = loader.GetLoadedController<global::Alsanor.Adv5.TimeAttack.TimeAttackUIController>().SceneRoot.ItemNameBarView;
            Assert.DoesNotContain(third, session.CurrentItems);
            Assert.True(Engine.RunUntil(() => names.LeftItemNameView.ItemName.text == Get<LocalisationService>().GetHOItemName(session.CurrentItems[0].name), 100));
            // Four finds more in a row: the streak's six steps (the bar's six segments) reach its top, 7.
            for (var find = 4; find <= 7; find++)
            {
                receiver.OnPointerClick(new PointerEventData(null) { position = session.CurrentItems[0].transform.position });
                Engine.RunFrames(30);
            }
            Assert.Equal(7, Get<global::Alsanor.Adv5.TimeAttack.BonusBarViewController>().CurrentBonus);
            Assert.Equal(2, session.CurrentItems.Count);

            // The round ends when its ten seconds are up: the popup, confirmed, leads back to the island.
            var scheduler = Get<IScheduler>();
            for (var second = 0; second < 9; second++) scheduler.Update(1);
            Engine.RunFrames(2);
            Assert.Null(loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>());
            scheduler.Update(1);
            scheduler.Update(1);
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>() != null &&
                loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>().SceneRoot.gameObject.activeSelf, 200));
            Assert.False(session.FoundAllItems());
            var popup = loader.GetLoadedController<global::Alsanor.Adv5.Shared.GenericPopupController>();
            Assert.True(EventSystem.Tap(popup.SceneRoot.ConfirmButton.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Island.IslandController>() != null, 600));
            Assert.Null(loader.GetLoadedController<global::Alsanor.Adv5.TimeAttack.TimeAttackController>());
        }

        /// <summary>
        /// A new player's game as the start boots it (the server's config, the scene's bundle in
        /// the CDN: two items of each star level over the picture), with the loading screen, the
        /// HUD and the island loaded.
        /// </summary>
        private SceneLoader StartModeGame(string sceneId, Rect picture, string serverConfig = "{}")
        {
            StartGame(serverConfig);
            WriteScene(sceneId, HiddenObjectScene(picture, Enumerable.Range(0, 10).ToDictionary(i => "item" + i, i => i / 2)));
            // The start scene's UI camera, which the scenes' canvases render with.
            injectionService.Inject(new global::Alsanor.Adv5.Start.InitUICameraCommand(new GameObject("UICamera").AddComponent<Camera>())).Execute();
            var loader = LoadLoadingScreenAndHud();
            LoadIsland();
            return loader;
        }
    }
}
