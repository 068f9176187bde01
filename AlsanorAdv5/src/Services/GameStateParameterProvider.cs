/*
 * Fills a tracking payload with a snapshot of the player's progress and economy: currencies,
 * energy, chapter and scene progress, stars, flower counts, the last started scene, config
 * version, language and current island. Every value is read from the injected services at the
 * moment AddParametersTo runs, so all properties must be injected before the first call. Keys are
 * written with the indexer, so earlier values under the same keys are replaced.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public class GameStateParameterProvider : IParameterProvider
    {
        public GameStateParameterProvider()
        {
        }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }
        
        [Inject]
        public FlowerStateService FlowerStateService { private get; set; }

        [Inject]
        public CacheStateService CacheStateService { private get; set; }

        [Inject]
        public TrackingSession TrackingSession { private get; set; }

        [Inject]
        public ConfigVersionService ConfigVersionService { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public IslandStateService IslandStateService { private get; set; }

        public void AddParametersTo(Dictionary<string, object> data)
        {
            var currencyState = CurrencyStateService.GetCurrencyStateSnapshot();
            var latestChapterNumber = SceneStateService.GetLatestChapterNumber();
            // The next unlockable scene is looked up from the maximum flower count; when none is
            // returned, "prnext" falls back to 0 below.
            var nextUnlockableConfig = SceneConfigService.GetNextUnlockableConfig(FlowerStateService.MaxFlowers);
            
            data["soc"] = currencyState.Coins;
            data["hac"] = currencyState.Diamonds;
            data["energy"] = EnergyStateService.EnergyState.CurrentEnergy;
            data["chpit"] = latestChapterNumber;
            // Counts the scenes held by the state service; three entries give 3.
            data["lvl"] = SceneStateService.Scenes.Count();
            // With no scenes, LastOrDefault yields null and the name is sent as an empty string
            // instead of reading Config.
            data["lvln"] = SceneStateService.Scenes.LastOrDefault() == null ? string.Empty : SceneStateService.Scenes.LastOrDefault().Config.SceneId;
            data["jlvl"] = FlowerStateService.GetJuneLevel();
            data["star"] = SceneStateService.TotalStars;
            data["cprestige"] = FlowerStateService.CurrentFlowers;
            data["calcprestige"] = FlowerStateService.GetCalculatedCurrentFlowers();
            data["prestige"] = FlowerStateService.MaxFlowers;
            data["prnext"] = nextUnlockableConfig == null ? 0 : nextUnlockableConfig.Unlock.Flowers;
        
            // "rlvl" and "rlvln" fall back to 0 and an empty string when no scene has been started
            // in this tracking session.
            data["rlvl"] = TrackingSession.LastStartedScene == null ? 0 : TrackingSession.LastStartedScene.Config.ToTrackingIndex();
            data["rlvln"] = TrackingSession.LastStartedScene == null ? string.Empty : TrackingSession.LastStartedScene.Config.SceneId;   
            data["t_rounds"] = CacheStateService.TotalScenesPlayed();
            data["cvn"] = ConfigVersionService.CurrentConfigVersion();
            data["game_lng"] = LocalisationService.CurrentLanguage.ToIsoCode();
            data["compass"] = currencyState.Compasses;
            data["island_id"] = IslandStateService.State.CurrentIsland.GetName();
            
            // "eoc" is only ever added as 1; when content is not finished the key is left out
            // rather than set to 0.
            if (SceneStateService.IsEndOfContent())
            {
                data["eoc"] = 1;
            }
        }
    }
}
