/*
 * A single water label text, numbered by its position in WaterLabelsView.Labels.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
    public class WaterLabelView: MonoBehaviour
    {
        public TextMeshProUGUI Label;
    }
}
