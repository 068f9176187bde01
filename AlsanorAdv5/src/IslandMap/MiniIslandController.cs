/*
 * Wraps one island miniature. CloudCoverController fires animator triggers on the cloud cover.
 * MiniIslandController reports the island's positions and bounds and switches cover state.
 * Covering shows the floating tooltip hit area so taps on a covered island reach the tooltip
 * handler, and both uncover methods hide it again. A view without a cloud cover gets no cover
 * controller, so only the hit area is toggled.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
	public class CloudCoverController
	{
		/// <summary>
		/// Trigger hashes are computed once and shared by all instances.
		/// </summary>
		private static readonly int UncoverImmediateId = Animator.StringToHash("uncover_immediate");

		private static readonly int CoverImmediateId = Animator.StringToHash("cover_immediate");

		private static readonly int UncoverId = Animator.StringToHash("uncover");
		
		private readonly CloudCoverView view;

		public CloudCoverController(CloudCoverView view)
		{
			this.view = view;
		}

		public void PlayCoverImmediateAnimation()
		{
			view.Animator.SetTrigger(CoverImmediateId);
		}

		public void PlayUncoverImmediateAnimation()
		{
			view.Animator.SetTrigger(UncoverImmediateId);
		}

		public void PlayUncoverAnimation()
		{
			view.Animator.SetTrigger(UncoverId);
		}
	}

	public class MiniIslandController
	{
		private readonly MiniIslandView view;
		private readonly CloudCoverController cloudCoverController;

		/// <summary>
		/// CloudCover is optional, so cloudCoverController stays null when the view has none.
		/// </summary>
		public MiniIslandController(MiniIslandView view)
		{
			this.view = view;
			
			if(view.CloudCover != null)
				cloudCoverController = new CloudCoverController(view.CloudCover);
		}

		public IslandId GetIslandType()
		{
			return view.Island;
		}

		public Vector3 GetCenter()
		{
			return view.transform.position;
		}

		/// <summary>
		/// World position of the view's marker transform, before any map offset is applied.
		/// </summary>
		public Vector3 GetDefaultCameraPosition()
		{
			return view.DefaultCameraPosition.transform.position;
		}

		public Bounds GetBounds()
		{
			return view.Collider.bounds;
		}

		public Vector3 GetDescriptionPosition()
		{
			return view.DescriptionPosition.position;
		}

		public void CoverImmediately()
		{
			if (view.FloatingTooltipHitArea != null)
			{
				view.FloatingTooltipHitArea.gameObject.SetActive(true);
			}

			if (cloudCoverController != null)
			{
				cloudCoverController.PlayCoverImmediateAnimation();
			}
		}

		public void UncoverImmediately()
		{
			if (view.FloatingTooltipHitArea != null)
			{
				view.FloatingTooltipHitArea.gameObject.SetActive(false);
			}

			if (cloudCoverController != null)
			{
				cloudCoverController.PlayUncoverImmediateAnimation();
			}
		}

		/// <summary>
		/// Fires the animated uncover trigger, whereas UncoverImmediately fires the instant
		/// trigger.
		/// </summary>
		public void Uncover()
		{
			if (view.FloatingTooltipHitArea != null)
			{
				view.FloatingTooltipHitArea.gameObject.SetActive(false);
			}
			
			if (cloudCoverController != null)
			{
				cloudCoverController.PlayUncoverAnimation();
			}
		}
	}
}
