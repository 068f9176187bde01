/*
 * Holds the references the scene controller uses: the two cameras that taps are hit-tested
 * through, the touch receiver whose events it subscribes to, and the find-item material.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceSceneRoot : SceneRoot<SpotTheDifferenceSceneRoot,SpotTheDifferenceSceneController>
    {
        public Transform SceneParent;
        public Camera LeftCamera;
        public Camera RightCamera;
        public BoxCollider2D Collider;
        public TouchInteractionReceiver TouchInteractionReceiver;
        public Material FindItemMaterial;
        public CollectItemAnimationData CollectItemAnimationData;
    }
}
