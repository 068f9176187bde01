/*
 * Tracks each item state's view controller and also indexes that controller by its view, so either
 * one finds it. Add fills both dictionaries, Remove clears both and disposes the controller, and
 * Dispose disposes every registered controller before emptying both maps.
 */
namespace Alsanor.Adv5.Island
{
    using System;
    using System.Collections.Generic;
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Services;

    public class IsoItemViewControllerService : IDisposable
    {
        /// <summary>
        /// Primary map; Remove and Dispose dispose the controllers found here.
        /// </summary>
        private readonly Dictionary<IsoItemState, IsoItemViewController> isoItemStateViewMapping = new Dictionary<IsoItemState, IsoItemViewController>();
        private readonly Dictionary<IsoItemView, IsoItemViewController> isoItemViewControllerMapping = new Dictionary<IsoItemView, IsoItemViewController>();

        public void Dispose()
        {
            // Disposing through this map alone is enough, since the view map holds the same
            // controllers.
            foreach (var viewController in isoItemStateViewMapping.Values)
            {
                viewController.SafeDispose();
            }
            isoItemStateViewMapping.Clear();
            isoItemViewControllerMapping.Clear();
        }

        public IsoItemViewController GetViewController(IsoItemState isoItem)
        {
            IsoItemViewController isoItemViewController;
            if (isoItemStateViewMapping.TryGetValue(isoItem, out isoItemViewController))
            {
                return isoItemViewController;
            }
            // An unregistered state yields null rather than throwing.
            return null;
        }

        public IsoItemViewController GetViewController(IsoItemView view)
        {
            IsoItemViewController isoItemViewController;
            if (isoItemViewControllerMapping.TryGetValue(view, out isoItemViewController))
            {
                return isoItemViewController;
            }
            return null;
        }

        public void Add(IsoItemState isoItem, IsoItemViewController isoItemViewController)
        {
            // Dictionary.Add throws ArgumentException if the state, or the controller's view, is
            // already registered.
            isoItemStateViewMapping.Add(isoItem, isoItemViewController);
            isoItemViewControllerMapping.Add(isoItemViewController.View, isoItemViewController);
        }

        public void Remove(IsoItemState isoItem)
        {
            // The state must be registered, since a null controller here fails on reading View.
            var viewController = GetViewController(isoItem);
            isoItemViewControllerMapping.Remove(viewController.View);
            viewController.SafeDispose();
            isoItemStateViewMapping.Remove(isoItem);
        }
    }
}
