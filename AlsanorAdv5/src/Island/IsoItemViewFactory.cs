using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Makes the view of an iso item from the isometry scene's prefab for it (a region's is a
    /// region view), under the scene's item container, with the view controller its category
    /// needs, and registers the pair.
    /// </summary>
    public class IsoItemViewFactory
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        public IsoItemViewController Create(IsoItemState isoItem)
        {
            var view = CreateView(isoItem);
            var viewController = InjectionService.Inject(CreateViewController(isoItem));
            viewController.Init(view, isoItem);
            IsoItemViewControllerService.Add(isoItem, viewController);
            return viewController;
        }

        private IsoItemView CreateView(IsoItemState isoItem)
        {
            var isometry = SceneLoader.GetLoadedController<IslandIsometryController>();
            var root = isometry != null ? isometry.SceneRoot.IsoItemsRoot : null;
            var prefab = root != null ? root.GetIsoItemViewPrefab(isoItem) : null;
            var parent = root != null ? root.IsoItemContainer : null;
            if (prefab != null)
            {
                return Object.Instantiate(prefab, parent);
            }

            // Without a prefab the view is a blank object with an empty sprite.
            var gameObject = new GameObject(isoItem.Id);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent, false);
            }
            var view = gameObject.AddComponent<IsoItemView>();
            view.Item = new GameObject("Item").AddComponent<SpriteRenderer>();
            view.Item.transform.SetParent(gameObject.transform, false);
            return view;
        }

        /// <summary>
        /// A static item's plain controller, else the one its category names (regions and
        /// landmarks have their own, IsoItemCategoryExtension).
        /// </summary>
        private static IsoItemViewController CreateViewController(IsoItemState isoItem)
        {
            switch (isoItem.Config.Category)
            {
                case IsoItemCategory.StaticItem:
                    return new StaticItemViewController();
                default:
                    return (IsoItemViewController) System.Activator.CreateInstance(isoItem.Config.Category.GetViewControllerType());
            }
        }
    }
}
