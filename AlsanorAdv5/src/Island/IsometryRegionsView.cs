/*
 * Scene references for the region layer: the cloud material, mask layer and camera, the boundary
 * collider, the sub-islands and the unlock particles.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island {
    public class IsometryRegionsView : MonoBehaviour
    {
        public Material CloudMaterial;
        public LayerMask CloudMaskLayer;
        
        public IsometrySubIslandView[] SubIslandViews; 
        public Camera CloudCamera;
        public BoxCollider2D CloudBoudries;
        public ParticleSystem RegionUnlockParticleSystem;
    }
}
