/*
 * Finds the island miniature under a screen point by casting a ray from the map camera through all
 * 2D colliders. Init must supply that camera before any query. Each query also records whether any
 * hit carried a floating tooltip marker, and ShowFloatingTooltip reads that flag after the same
 * tap.
 */
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class IslandMapSelectionProvider
	{
		[Inject]
		public MiniIslandControllerService MiniIslandControllerService { private get; set; }
		
		public bool HasTouchedFloatingTooltipArea { get; private set; }

		private Camera camera;

		public void Init(Camera mapCamera)
		{
			camera = mapCamera;
		}

		public OptionalResult<IslandId> GetIslandAtScreenPoint(Vector2 screenPoint)
		{
			MiniIslandController selectedIslandController = FindMiniIslandControllerByCollider(screenPoint);
			return selectedIslandController != null ? OptionalResult<IslandId>.Some(selectedIslandController.GetIslandType()) : OptionalResult<IslandId>.None;
		}

		/// <summary>
		/// The flag is reset at the start, so it reflects only the latest query. The first hit
		/// whose collider has a MiniIslandView in its parents decides the result, and hits on
		/// colliders without one are skipped.
		/// </summary>
		private MiniIslandController FindMiniIslandControllerByCollider(Vector2 screenPoint)
		{
			HasTouchedFloatingTooltipArea = false;

			Ray ray = camera.ScreenPointToRay(screenPoint);
			RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray);

			MiniIslandController result = null;

			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit2D hit = hits[i];

				HasTouchedFloatingTooltipArea = HasTouchedFloatingTooltipArea || hit.collider.GetComponent<IslandMapFloatingTooltipHitArea>() != null;

				var islandView = hit.collider == null ? null : hit.collider.GetComponentInParent<MiniIslandView>();
				if (islandView == null)
					continue;
				var controller = MiniIslandControllerService.GetViewController(islandView.Island);
				if(result != null)
					continue;
				result = controller;
			}

			return result;
		}
	}
}
