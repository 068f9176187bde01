/*
 * Tells the sequence list which view each sequence controller type uses, here the dot and level
 * views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Landmark {
    public class LandmarkSequenceController : SequenceListController {
        protected override Dictionary<Type, SequenceView> GetViewMapping() {
            var mapping = new Dictionary<Type, SequenceView>();

            // Add throws on a repeated key, so each controller type may appear only once.
            mapping.Add(typeof(DotSequenceController), sequenceListView.DotSequenceView);
            mapping.Add(typeof(LevelSequenceController), sequenceListView.LevelSequenceView);

            return mapping;
        }
    }
}
