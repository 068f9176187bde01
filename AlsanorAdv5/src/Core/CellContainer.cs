using System;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// One entry of a ScrollRectController's list: its place in the content (RectTransform), its
    /// data and, while it is shown, the controller and view that show it.
    /// </summary>
    public class CellContainer<TCellData, TCellViewController, TCellView> : ICellContainer
        where TCellViewController : CellViewController<TCellData, TCellView>
        where TCellView : MonoBehaviour, ICellView
    {
        private TCellData cellData;
        private TCellViewController cellViewController;

        public CellContainer(RectTransform rectTransform, TCellData cellData, int index, Type cellViewControllerType)
        {
            RectTransform = rectTransform;
            this.cellData = cellData;
            Index = index;
            CellViewControllerType = cellViewControllerType;
        }

        public RectTransform RectTransform { get; private set; }

        public int Index { get; set; }

        public Type CellViewControllerType { get; set; }

        public bool IsActive
        {
            get { return cellViewController != null; }
        }

        public TCellData GetCellData()
        {
            return cellData;
        }

        /// <summary>
        /// Null while the cell is not shown.
        /// </summary>
        public TCellViewController GetCellViewController()
        {
            return cellViewController;
        }

        /// <summary>
        /// Takes new data; a shown cell is redrawn at once.
        /// </summary>
        public void UpdateCellData(TCellData data)
        {
            cellData = data;
            if (cellViewController != null)
            {
                cellViewController.Update(cellData, Index);
            }
        }

        /// <summary>
        /// Shows the cell with the controller: its view moves into this container and is drawn
        /// with the data.
        /// </summary>
        public void Activate(TCellViewController controller)
        {
            cellViewController = controller;
            var viewTransform = controller.View.transform;
            viewTransform.SetParent(RectTransform, false);
            viewTransform.localPosition = Vector3.zero;
            controller.View.gameObject.SetActive(true);
            controller.OnEnable();
            controller.Update(cellData, Index);
        }

        /// <summary>
        /// Stops showing the cell and gives back its controller for reuse.
        /// </summary>
        public TCellViewController Deactivate()
        {
            var controller = cellViewController;
            cellViewController = null;
            if (controller != null && controller.View != null)
            {
                controller.OnDisable();
                controller.View.gameObject.SetActive(false);
            }
            return controller;
        }
    }
}
