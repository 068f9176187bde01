/*
 * Records that a scene's volume is mastered once the scene-state service reports it. The command
 * resolves its scene state, either handed in directly or looked up by the config's scene id, and
 * reads the volume from that state's config. When that volume counts as mastered, it stores the
 * flag in the cache state and sends one journal tracking event.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.HiddenObject
{
    public class UpdateVolumeMasteredCommand : ICommand
    {
        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public CacheStateService CacheStateService { private get; set; }

        [Inject]
        public Alsanor.Adv5.Services.ITrackingService TrackingService { private get; set; }

        private SceneState sceneState;

        /// <summary>
        /// Set only by the config constructor, and used only to look up the scene state when none
        /// was passed in.
        /// </summary>
        private readonly SceneConfig config;

        public UpdateVolumeMasteredCommand(SceneState sceneState)
        {
            this.sceneState = sceneState;
        }

        public UpdateVolumeMasteredCommand(SceneConfig config)
        {
            this.config = config;
        }

        public void Execute()
        {
            FindSceneStateIfNeeded();

            var volume = sceneState.Config.GetVolume();

            if (SceneStateService.IsVolumeMastered(volume))
            {
                CacheStateService.SetVolumeMastered(volume);
                TrackVolumeMastered(volume);
            }
        }

        private void TrackVolumeMastered(int volume)
        {
            TrackingService.Track("journal",
                new Dictionary<string, object> { { "user_action", "mastered" }, { "st1", "vol" }, { "st2", volume } });
        }

        private void FindSceneStateIfNeeded()
        {
            if (!sceneState.IsNotNull())
            {
                sceneState = SceneStateService.GetScene(config.SceneId);
            }
        }
    }
}
