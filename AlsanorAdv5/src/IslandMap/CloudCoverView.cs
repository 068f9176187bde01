/*
 * Each frame, copies the inspector's alpha, scroll speeds and distortion speed onto both cloud
 * materials. Because of ExecuteInEditMode, the same copying also happens in the editor. Reading
 * renderer.material gives each renderer its own material instance, so the two clouds can scroll at
 * different speeds.
 */
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
	[ExecuteInEditMode]
	public class CloudCoverView : MonoBehaviour
	{
		/// <summary>
		/// Property IDs are computed once and shared by all instances, so Update avoids string
		/// lookups.
		/// </summary>
		private static readonly int DistortionSpeedId = Shader.PropertyToID("_DistortionSpeed");

		private static readonly int TransparencyId = Shader.PropertyToID("_Transparency");

		private static readonly int SpeedId = Shader.PropertyToID("_Speed");

		public MeshRenderer LeftCloud;

		public MeshRenderer RightCloud;

		public Animator Animator;

		public float LeftCloudSpeed;

		public float RightCloudSpeed;

		public float DistortionSpeed;

		[Header("Animated Material Properties")] public float CloudAlpha = 1;

		private void Update()
		{
			LeftCloud.material.SetFloat(TransparencyId, CloudAlpha);
			LeftCloud.material.SetFloat(SpeedId, LeftCloudSpeed);
			LeftCloud.material.SetFloat(DistortionSpeedId, DistortionSpeed);

			RightCloud.material.SetFloat(TransparencyId, CloudAlpha);
			RightCloud.material.SetFloat(SpeedId, RightCloudSpeed);
			RightCloud.material.SetFloat(DistortionSpeedId, DistortionSpeed);
		}
	}
}
