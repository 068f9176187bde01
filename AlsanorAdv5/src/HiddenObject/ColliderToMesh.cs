/*
 * An empty Unity component that adds nothing beyond MonoBehaviour.
 */
using UnityEngine;

namespace Alsanor.Adv5.HiddenObject
{
    public class ColliderToMesh : MonoBehaviour
    {
    }
}
