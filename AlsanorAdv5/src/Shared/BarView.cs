/*
 * Holds the Animator for one segment of a progress bar.
 */
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
    public class BarView : MonoBehaviour
    {
        public Animator Animator;
    }
}
