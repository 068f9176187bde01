/*
 * Scene references for all water labels: the per-island groups and the numbered general labels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
    public class WaterLabelsView : MonoBehaviour
    {
        public List<WaterLabelGroupView> GroupLabels;
        public List<WaterLabelView> Labels;
    }
}
