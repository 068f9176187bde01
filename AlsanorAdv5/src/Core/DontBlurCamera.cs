/*
 * Empty MonoBehaviour with no members, adding no behaviour itself.
 */
namespace Alsanor.Adv5.Core
{
    using Alsanor.Adv5.Core;
    using UnityEngine;

    public class DontBlurCamera : MonoBehaviour
    {
    }
}
