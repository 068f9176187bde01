using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Landmark {
    /// <summary>
    /// The popup of a landmark on the island: its name and the level it has reached.
    /// </summary>
    public class LandmarkPopupController : PopupSceneController<LandmarkPopupController, LandmarkPopupRoot> {
        /// <summary>
        /// Formatted with the landmark's Id.
        /// </summary>
        private static readonly string LandmarkTitle = "popup.landmark.{0}.title";

        public IsoItemState IsoItem { get; private set; }

        /// <summary>
        /// Opens for the landmark item, growing out of origin when one is given; the close button
        /// works once the popup is displayed.
        /// </summary>
        public IEnumerator Init(IsoItemState landmarkIsoItem, RectTransform origin = null) {
            IsoItem = landmarkIsoItem;
            SceneRoot.TitleText.text = LocalisationService.GetText(string.Format(LandmarkTitle, IsoItem.Id));
            SceneRoot.LevelText.text = LocalisationService.GetText("popup.landmark.level", new object[] {"level_number", IsoItem.Level});
            return Init()
                .ContinueWith(() => Display(origin))
                .ContinueWith(() => AddListeners());
        }

        protected override void AddListeners() {
            base.AddListeners();
            AddListeners(SceneRoot.CloseButton);
        }
    }
}
