/*
 * Drives a scroll list of avatar-choice cells that snaps to a cell and reports which index it is
 * settling on. InitOnce registers the single cell template and sets up the snapping controller.
 * UpdateData wires each cell's click so that a click scrolls the list to that cell. The snapping
 * controller's OnSnapChanging is mapped back to a cell index and raised as SelectionChanging.
 * Dispose drops the listeners, disposes the snapping controller and resets the callbacks of the
 * last data set.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Clubs
{
    public class ClubAvatarSelectionListController : ScrollRectController<ClubAvatarSelectionData, ClubAvatarSelectionViewController, ClubAvatarSelectionView>
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        private Action<int> selectionChanging;
        private ScrollRectSnappingController snappingController;
        private List<ClubAvatarSelectionData> currentData;

        public event Action<int> SelectionChanging
        {
            add { selectionChanging += value; }
            remove { selectionChanging -= value; }
        }

        public void InitOnce(ScrollRect scrollRect, ClubAvatarSelectionView template)
        {
            var templateDictionary = new Dictionary<Type, ClubAvatarSelectionView>
                                     {
                                         {typeof (ClubAvatarSelectionViewController), template}
                                     };
            Init(scrollRect, templateDictionary);
            InitSnappingController();
        }

        public override void Dispose()
        {
            // Drops all subscribers by swapping in an empty handler rather than null.
            selectionChanging = index => {};
            snappingController.SafeDispose();
            if (currentData != null)
            {
                DisposeViewData(currentData);
            }

            base.Dispose();
        }

        public override void UpdateData(List<ClubAvatarSelectionData> data)
        {
            DisposeViewData(data);

            foreach (var cell in data)
            {
                cell.OnButtonClick = OnSelectionChanged;
            }

            currentData = data;
            base.UpdateData(data);
        }

        protected override Type GetCellViewControllerType(ClubAvatarSelectionData cellData, int index)
        {
            return typeof (ClubAvatarSelectionViewController);
        }

        private void DisposeViewData(List<ClubAvatarSelectionData> data)
        {
            foreach (var cell in data)
            {
                cell.OnButtonClick = index => { };
            }
        }

        private void InitSnappingController()
        {
            if (snappingController == null)
            {
                // The receiver and the snapping controller are created only on the first call.
                // Later calls just re-run Init on the existing controller, so the gesture
                // component and the OnSnapChanging handler are not added twice.
                var gestureInteractionReceiver = ScrollRect.gameObject.AddComponent<TouchInteractionReceiver>();
                snappingController = InjectionService.Inject(new ScrollRectSnappingController(this, gestureInteractionReceiver));
                snappingController.OnSnapChanging += OnSelectionChanging;
            }

            snappingController.Init();
        }

        private void OnSelectionChanged(int index)
        {
            // An index past the current cells is ignored. For example, index 5 with 5 containers
            // does nothing, since valid indices run from 0 to 4.
            if (snappingController != null && this.cellContainers.Count > index)
            {
                snappingController.ScrollToCell(this.cellContainers[index], 0.6f).StartAndCatch();
            }
        }

        private void OnSelectionChanging(ICellContainer container)
        {
            // Matches by reference, so a container that is not in the list gives -1 and no event
            // is raised.
            var index = cellContainers.FindIndex(c => (object)c == (object)container);

            if (index >= 0)
            {
                selectionChanging.SafeInvoke(index);
            }
        }
    }
}
