/*
 * Tells the base list which controller and which view template each cell uses. Level cells get the
 * level controller and view, and every other cell gets the dot controller and view.
 */
namespace Alsanor.Adv5.Aviary {

    using System;
    using Landmark;
    using System.Collections.Generic;

    public class HatchingSequenceController : SequenceListController {

        protected override Dictionary<Type, SequenceView> GetViewMapping() {
            return new Dictionary<Type, SequenceView> {
                {typeof(HatchingDotSequenceController), sequenceListView.DotSequenceView},
                {typeof(HatchingLevelSequenceController), sequenceListView.LevelSequenceView}
            };
        }

        protected override Type GetCellViewControllerType(SequenceState cellData, int index) {
            if(cellData.IsLevel) {
                return typeof(HatchingLevelSequenceController);
            }
            else {
                return typeof(HatchingDotSequenceController);
            }
        }
    }
}
