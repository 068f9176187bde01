using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The play area of a hidden-object scene: the scene's camera and blur, the receiver of the
	/// touches on the scene, the parent that the scene's content goes under, and the tuning of the
	/// found-item and chest animations.
	/// </summary>
	public class HiddenObjectSceneRoot : SceneRoot<HiddenObjectSceneRoot, HiddenObjectSceneController>
	{
		public Camera Camera;
		public BlurCameraSnapshot BlurEffect;
		public BoxCollider2D Collider;
		public TouchInteractionReceiver TouchInteractionReceiver;
		public Transform SceneParent;
		public SpawnChestAnimationData SpawnChestAnimationData;
	}
}
