using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// Knows the controller shown for each resource: the HUD registers its own ones, popups
    /// register theirs (challenge pips, event tokens, seasonal button). Doobers and purchases reach
    /// a resource's counter and icon through here, and can hold back every counter while an
    /// animation counts the amount up.
    /// </summary>
    public class HudViewControllerService
    {
        private readonly Dictionary<ResourceType, IHudViewController> controllers = new Dictionary<ResourceType, IHudViewController>();

        /// <summary>
        /// Makes controller the one of resourceType (replacing an earlier one) and hands it the
        /// view it shows in the HUD group groupType.
        /// </summary>
        public void RegisterController(ResourceType resourceType, IHudViewController controller, ResourceHudView view, HudGroupType groupType)
        {
            controllers[resourceType] = controller;
            controller.OnRegistered(view, groupType);
        }

        /// <summary>
        /// Forgets the controller of resourceType, but only if it is still this one.
        /// </summary>
        public void UnregisterController(ResourceType resourceType, IHudViewController controller)
        {
            IHudViewController registered;
            if (controllers.TryGetValue(resourceType, out registered) && registered == controller)
            {
                controllers.Remove(resourceType);
            }
        }

        public bool HasController(ResourceType resourceType)
        {
            return controllers.ContainsKey(resourceType);
        }

        /// <summary>
        /// Throws when no controller shows the resource; check HasController first where the HUD
        /// may lack it.
        /// </summary>
        public IHudViewController GetController(ResourceType resourceType)
        {
            IHudViewController controller;
            if (!controllers.TryGetValue(resourceType, out controller))
            {
                throw new InvalidOperationException("No HUD view controller registered for " + resourceType);
            }

            return controller;
        }

        public void PreventUpdates()
        {
            foreach (var controller in controllers.Values.ToList())
            {
                controller.PreventUpdate();
            }
        }

        public void ContinueUpdates()
        {
            foreach (var controller in controllers.Values.ToList())
            {
                controller.ContinueUpdate();
            }
        }

        /// <summary>
        /// Brings every counter to its current value, even while updates are held back.
        /// </summary>
        public void UpdateAllResources(bool isAnimated)
        {
            foreach (var controller in controllers.Values.ToList())
            {
                controller.ForceUpdateResource(isAnimated);
            }
        }
    }
}
