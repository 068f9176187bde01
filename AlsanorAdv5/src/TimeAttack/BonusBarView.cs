/*
 * Holds the bar's segment views in order; BonusBarViewController maps each bonus level to a
 * segment by its index.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeAttack
{
    public class BonusBarView : MonoBehaviour
    {
        public BonusBarSegmentView[] Segments;
    }
}
