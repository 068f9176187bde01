/*
 * Holds the ground images for each item size and the Pivot marker they are aligned to.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class IsoItemUIGroundView : MonoBehaviour
    {
        public ColorFxImage first;
        public List<ColorFxImage> Size2, Size3, Size4;
        public RectTransform Pivot;
    }
}
