/*
 * Holds the scene-side references for the playable time attack scene. TimeAttackSceneController
 * reads the camera, blur, touch receiver, item parent and find material from here.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackSceneRoot : SceneRoot<TimeAttackSceneRoot, TimeAttackSceneController>
    {
        public Camera Camera;
        public BlurCameraSnapshot BlurEffect;
        public BoxCollider2D Collider;
        public TouchInteractionReceiver TouchInteractionReceiver;
        public Transform SceneParent;
        public CollectItemAnimationData CollectItemAnimationData;
        public Material FindItemMaterial;
    }
}
