using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The play area of an adventure scene: the scene's camera and blur, the receiver of the
    /// touches on the scene with the collider that catches taps beside every item, the parent that
    /// the scene's content goes under, the background a dialogue after the scene may use, and the
    /// tuning of the fly-to-inventory animation of a pickup.
    /// </summary>
    public class AdventureSceneRoot : SceneRoot<AdventureSceneRoot, AdventureSceneController>
    {
        public Camera Camera;
        public BlurCameraSnapshot BlurEffect;
        public BoxCollider2D Collider;
        public TouchInteractionReceiver TouchInteractionReceiver;
        public Transform SceneParent;
        public Sprite DialogueBackground;
        public CollectPickupAnimationData CollectPickupAnimationData;
    }
}
