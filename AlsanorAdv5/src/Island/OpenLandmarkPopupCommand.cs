/*
 * Opens a popup for one iso item, found either from the state passed in or, when built with a
 * string id, from the first current item whose config id matches. The aviary item opens the aviary
 * popup once HasReachedMaxLevel(0) is true; every other item opens the landmark popup, which is
 * initialised with that item. PopupLoader and IsoItemStateService must be injected before Execute
 * runs.
 */
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    public class OpenLandmarkPopupCommand : ICommand {
        readonly string id;
        readonly RectTransform origin;
        IsoItemState isoItem;

        public OpenLandmarkPopupCommand(IsoItemState state, RectTransform origin) {
            isoItem = state;
            this.origin = origin;
        }

        public OpenLandmarkPopupCommand(string id) {
            this.id = id;
        }

        public OpenLandmarkPopupCommand(IsoItemState state) {
            isoItem = state;
        }

        [Inject]
        public PopupLoader PopupLoader {
            private get; set;
        }

        [Inject]
        public IsoItemStateService IsoItemStateService {
            private get; set;
        }

        public void Execute() {
            // A non-empty id takes priority over any state given to a constructor, and only the
            // first matching item is used.
            if (id.IsNullOrEmpty() == false) {
                isoItem = IsoItemStateService.CurrentIsoItems.FindWithConfigId(id).FirstOrDefault();
            }

            // This covers a null state passed in as well as an id with no match; both log and stop
            // without loading a popup.
            if (isoItem == null) {
                Debug.LogWarning("Couldn't Find Landmark Item: " + id);
                return;
            }
            
            var isAviary = isoItem.Id == LandmarkConstants.AviaryId && isoItem.HasReachedMaxLevel(0);

            if (isAviary) {
                PopupLoader.Load<AviaryPopupRoot, AviaryController>(false, null).StartAndCatch();
            } else {
                PopupLoader.Load<LandmarkPopupRoot, LandmarkPopupController>(true, controller => controller.Init(isoItem, null)).StartAndCatch();
            }
        }
    }
}
