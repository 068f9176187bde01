using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The construction sites on the island: an item whose construction or upgrade runs stands
    /// behind scaffolding made from the root's prefab for its size (initial constructions for
    /// level 0, landmark constructions for landmarks, upgrade constructions else). An item from
    /// the storage inbox is wrapped with a bow instead.
    /// </summary>
    public class IslandConstructionController : SceneController<IslandConstructionController, IslandConstructionRoot>
    {
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }

        private readonly Dictionary<IsoItemState, GameObject> constructions = new Dictionary<IsoItemState, GameObject>();

        /// <summary>
        /// A site for every current item whose upgrade runs.
        /// </summary>
        public void CreateConstructions()
        {
            foreach (var isoItem in IsoItemStateService.CurrentIsoItems.Where(item => item.IsUpgradeInProgress).ToList())
            {
                AddConstruction(isoItem);
            }
        }

        public void AddConstruction(IsoItemState isoItem)
        {
            Add(isoItem, PrefabsFor(isoItem), false);
        }

        public void AddUnwrapBowConstruction(IsoItemState isoItem)
        {
            Add(isoItem, SceneRoot.InitialConstructionPrefabs, true);
        }

        /// <summary>
        /// Takes the item's site away; animated, the site plays its finishing confetti first.
        /// </summary>
        public void RemoveConstruction(IsoItemState isoItem, bool animated)
        {
            GameObject construction;
            if (!constructions.TryGetValue(isoItem, out construction))
            {
                return;
            }
            constructions.Remove(isoItem);
            var view = construction != null ? construction.GetComponent<IsoItemConstructionView>() : null;
            if (animated && view != null && view.ConstructionFinishedConfetti != null)
            {
                view.ConstructionFinishedConfetti.Play();
            }
            if (construction != null)
            {
                Object.Destroy(construction);
            }
        }

        /// <summary>
        /// The look of a site of that size, for the storage's dragged item.
        /// </summary>
        public Sprite GetConstructionSprite(int size)
        {
            var prefab = PrefabFor(SceneRoot.InitialConstructionPrefabs, size);
            var view = prefab != null ? prefab.GetComponent<IsoItemConstructionView>() : null;
            return view != null && view.FrontSprites != null && view.FrontSprites.Length > 0 && view.FrontSprites[0] != null
                ? view.FrontSprites[0].sprite
                : null;
        }

        public override void Dispose()
        {
            foreach (var construction in constructions.Values)
            {
                if (construction != null)
                {
                    Object.Destroy(construction);
                }
            }
            constructions.Clear();
            base.Dispose();
        }

        private void Add(IsoItemState isoItem, List<GameObject> prefabs, bool withBow)
        {
            RemoveConstruction(isoItem, false);
            var size = isoItem.Config != null ? isoItem.Config.Size : 1;
            var prefab = PrefabFor(prefabs, size);
            var construction = prefab != null ? Instantiate(prefab, SceneRoot.transform) : new GameObject("construction");
            construction.name = "construction " + isoItem.Id;
            construction.transform.position = Grid.GridToWorldPosition(isoItem.Origin);
            construction.SetActive(true);
            var view = construction.GetComponent<IsoItemConstructionView>();
            if (view != null && view.BowSprite != null)
            {
                view.BowSprite.gameObject.SetActive(withBow);
            }
            constructions[isoItem] = construction;
        }

        private List<GameObject> PrefabsFor(IsoItemState isoItem)
        {
            if (isoItem.Config != null && isoItem.Config.Category == IsoItemCategory.Landmark)
            {
                return SceneRoot.LandmarkConstructionPrefabs;
            }
            return isoItem.Level == 0 ? SceneRoot.InitialConstructionPrefabs : SceneRoot.UpgradeConstructionPrefabs;
        }

        private static GameObject PrefabFor(List<GameObject> prefabs, int size)
        {
            if (prefabs == null || prefabs.Count == 0)
            {
                return null;
            }
            return prefabs[Mathf.Clamp(size - 1, 0, prefabs.Count - 1)];
        }
    }
}
