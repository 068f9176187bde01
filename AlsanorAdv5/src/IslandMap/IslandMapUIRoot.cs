/*
 * Scene references the island map UI controller reads: the close button, the loading spinner, and
 * the description prefab instantiated under IslandDescriptionsParent.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapUIRoot : SceneRoot<IslandMapUIRoot, IslandMapUIController>
    {
        public Button CloseButton;
        public IslandDescriptionView IslandDescriptionPrefab;
        public IslandFrameView IslandFramePrefab;
        public GameObject LoadingSpinner;
        public Transform IslandDescriptionsParent;
    }
}
