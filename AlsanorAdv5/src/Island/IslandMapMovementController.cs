/*
 * Pans the island map camera from pointer drags and clears the island selection once the camera
 * drifts too far from the selected island. Init must run before any other call, because it creates
 * the PanIslandController that every drag and camera method forwards to, and Dispose passes it to
 * SafeDispose. On each Drag the pan step comes first, so the distance check then measures against
 * the camera position after this frame's movement.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.IslandMap;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
	public class IslandMapMovementController : IDisposable
	{
		/// <summary>
		/// Threshold in world units, compared against a 2D distance, so the depth axis plays no
		/// part.
		/// </summary>
		private const float IslandDeselectionDistance = 3500f;

		[Inject]
		public InjectionService InjectionService { get; set; }
		[Inject]
		public MiniIslandControllerService MiniIslandControllerService { private get; set; }
		[Inject]
		public IslandMapInteractionService IslandMapInteractionService { private get; set; }

		private PanIslandController panIslandController;

		public void Init(Bounds bounds, float elasticEdgeRadius, Camera camera)
		{
			panIslandController = InjectionService.Inject(new PanIslandController(bounds, elasticEdgeRadius, camera));
		}

		public void Dispose()
		{
			panIslandController.SafeDispose();
		}

		public void BeginDrag(PointerEventData eventData)
		{
			panIslandController.BeginDrag();
		}

		public void Drag(PointerEventData eventData)
		{
			panIslandController.Drag(eventData.delta);
			
			TryDeselectingByDistance();
		}

		public void EndDrag(PointerEventData eventData)
		{
			panIslandController.EndDrag();
		}

		/// <summary>
		/// The -1 defaults are passed through unchanged. The pan controller takes viewPortRect
		/// before targetOrthographicSize, so the two swap places here.
		/// </summary>
		public YieldInstruction CenterAt(Vector3 target, float duration = -1, float targetOrthographicSize = -1, Rect viewPortRect = default(Rect))
		{
			return panIslandController.CenterAt(target, duration, viewPortRect, targetOrthographicSize);
		}

		public void SetCameraPosition(Vector3 targetWorldPosition)
		{
			panIslandController.SetCameraPosition(targetWorldPosition);
		}

		public Vector3 GetCameraPosition()
		{
			return panIslandController.GetCameraPosition();
		}
		
		/// <summary>
		/// Does nothing when no island is selected. Otherwise, a camera more than 3500 units from
		/// the island's centre executes a SelectIslandCommand with an empty result.
		/// </summary>
		private void TryDeselectingByDistance()
		{
			Vector3 currentCameraPos = panIslandController.GetCurrentCameraPosition();
			var selectedIsland = IslandMapInteractionService.GetSelected();
			if (selectedIsland.HasValue)
			{
				float distance = MiniIslandControllerService.GetDistanceBetween(currentCameraPos, selectedIsland.Value);

				if (distance > IslandDeselectionDistance)
				{
					InjectionService.Inject(new SelectIslandCommand(OptionalResult.None)).Execute();
				}
			}
		}
	}
}
