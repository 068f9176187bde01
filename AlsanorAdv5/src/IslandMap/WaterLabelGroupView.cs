/*
 * Per-island set of up to four directional water labels; WaterLabelsController skips any side left
 * unassigned.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class WaterLabelGroupView : MonoBehaviour
    {
        public IslandId Island;
        public TextMeshProUGUI North;
        public TextMeshProUGUI East;
        public TextMeshProUGUI South;
        public TextMeshProUGUI West;
    }
}
