using System;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Shows one entry of a recycling list in a cell view. A controller and its view are reused
    /// for other entries as the list scrolls: Init runs once per view, Update for every entry the
    /// cell then shows, Dispose when the list is done with it.
    /// </summary>
    public abstract class CellViewController<TCellData, TCellView> : IDisposable
        where TCellView : MonoBehaviour, ICellView
    {
        public TCellView View { get; private set; }

        /// <summary>
        /// While true the list keeps the cell even when it scrolls out of sight (for example while
        /// it is dragged or animates).
        /// </summary>
        public virtual bool StayActive
        {
            get { return false; }
        }

        public virtual void Init(TCellView view)
        {
            View = view;
        }

        public abstract void Update(TCellData data, int index);

        /// <summary>
        /// The cell came into sight (its view is shown in a container).
        /// </summary>
        public virtual void OnEnable()
        {
        }

        /// <summary>
        /// The cell left sight; its view is hidden until the list shows it again.
        /// </summary>
        public virtual void OnDisable()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
