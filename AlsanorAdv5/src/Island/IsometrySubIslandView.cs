/*
 * Holds the mesh renderer that CloudsController gives the masked cloud material.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class IsometrySubIslandView : MonoBehaviour
    {
        public MeshRenderer SubRegionMeshRenderer;
    }
}
