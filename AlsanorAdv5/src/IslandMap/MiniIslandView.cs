/*
 * Inspector references for one island miniature. CloudCover and FloatingTooltipHitArea may be left
 * empty, because the controller checks both for null.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
	public class MiniIslandView : MonoBehaviour
	{
		public Transform DescriptionPosition;

		public Transform DefaultCameraPosition;

		public CloudCoverView CloudCover;
		
		public Collider2D Collider;

		public IslandId Island;

		public Collider2D FloatingTooltipHitArea;
	}
}
