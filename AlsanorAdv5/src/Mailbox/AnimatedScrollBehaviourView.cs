/*
 * Scene-side holder for the scroll's references and its mutable state;
 * AnimatedScrollBehaviourController reads and writes Velocity and ScrollPos here every frame.
 */
namespace Alsanor.Adv5.Mailbox
{
	using PathologicalGames;
	using UnityEngine;
	using Alsanor.Adv5.Core;

	public class AnimatedScrollBehaviourView : MonoBehaviour
	{
		public TouchInteractionReceiver TouchInteractionReceiver;
		public AnimationClip Clip;
		public GameObject ContentContainer;
		public GameObject ScrollContainerPrefab;
		public SpawnPool Pool;
		public float Velocity;
		public float ScrollPos;
	}
}
