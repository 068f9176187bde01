/*
 * Abstract scene root for islands that use the default controller. Each subclass supplies the
 * IslandId that selects which background is loaded. The class also holds the shared view and
 * storage ship references.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    [RequireComponent(typeof(SharedIsometryEnvironmentView))]
    public abstract class IslandIsometryEnvironmentIslandDefaultRoot : SceneRoot<IslandIsometryEnvironmentIslandDefaultRoot, IslandIsometryEnvironmentIslandDefaultController>
    {
        public SharedIsometryEnvironmentView SharedIsometryEnvironmentView;
        public IsoItemView StorageCargoShipView;
        public abstract IslandId IslandId { get; }
    }
}
