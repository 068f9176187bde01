/*
 * Empty MonoBehaviour with no members, holding no state or behaviour.
 */
namespace Alsanor.Adv5.Core
{
    using Alsanor.Adv5.Core;
    using UnityEngine;

    public class DontOverrideCanvasSorting : MonoBehaviour
    {
    }
}
