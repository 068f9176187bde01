using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;
using Log = NLog.Log;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Flies doobers of a resource between a screen position and the resource's counter in the
    /// HUD (to it for a gain, from it for a spend). The counter holds its value while the
    /// doobers fly, flashes as they arrive and then shows the new value; with
    /// updateHudOnArrival the flown amount is added to it on arrival. Without a counter for the
    /// resource (or with IgnoresHud) the doobers fly out from the position and back to it.
    /// </summary>
    public class ResourceDooberFlyCommand : ICommandAsync
    {
        private static readonly Log Log = NLog.Log.Logger<ResourceDooberFlyCommand>();

        private readonly ResourceType resourceType;
        private readonly DooberFlyConfig config;
        private readonly bool updateHudOnArrival;

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        public ResourceDooberFlyCommand(DooberFlyConfig config) : this(config.Resource.Type, config)
        {
        }

        public ResourceDooberFlyCommand(ResourceType resourceType, DooberFlyConfig config, bool updateHudOnArrival = false)
        {
            this.resourceType = resourceType;
            this.config = config;
            this.updateHudOnArrival = updateHudOnArrival;
        }

        public IEnumerator Execute()
        {
            var dooberUIController = SceneLoader.GetLoadedController<DooberUIController>();
            if (dooberUIController == null)
            {
                Log.Warn("No doober scene loaded; {0} doobers are not shown", resourceType);
                return Coroutines.Coroutines.Empty();
            }

            IHudViewController hud = GetHudController(resourceType);
            Vector2 hudPosition = hud != null ? hud.IconScreenPosition() : config.ScreenPos;
            bool toResource = config.Direction == DooberFlyDirection.ToResource;
            Vector2 from = toResource ? config.ScreenPos : hudPosition;
            Vector2 to = toResource ? hudPosition : config.ScreenPos;

            if (hud != null)
            {
                hud.PreventUpdate();
            }

            return dooberUIController.SpawnAndPlayDooberEffect(from, to, config, OnFlashResource)
                .ContinueWith(() => UpdateHud(hud));
        }

        private void UpdateHud(IHudViewController hud)
        {
            if (hud == null)
            {
                return;
            }

            hud.ContinueUpdate();
            if (updateHudOnArrival)
            {
                hud.ForceUpdateResource(config.Resource.Amount);
            }
            else
            {
                hud.UpdateResource();
            }
        }

        private void OnFlashResource(ResourceType type, bool flashing)
        {
            IHudViewController hud = GetHudController(type);
            if (hud != null)
            {
                hud.FlashIcon(flashing);
            }
        }

        private IHudViewController GetHudController(ResourceType type)
        {
            if (config.IgnoresHud || HudViewControllerService == null || !HudViewControllerService.HasController(type))
            {
                return null;
            }
            return HudViewControllerService.GetController(type);
        }
    }
}
