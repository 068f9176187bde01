/*
 * Holds the three item images and three ground images that the connectable controller fills and
 * toggles.
 */
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
    public class IsoItemUIConnectableView : MonoBehaviour
    {
        public Core.ColorFxImage bottom, center, top;
        public Core.ColorFxImage bottomGround, centerGround, topGround;
    }
}
