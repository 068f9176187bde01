/*
 * Exposes an Animator on a frame object for other code to drive.
 */
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandFrameView: MonoBehaviour
    {
        public Animator Animator;
    }
}
