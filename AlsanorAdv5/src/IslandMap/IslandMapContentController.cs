/*
 * Runs the island map scene. It builds the helper controllers and routes the scene's
 * TouchInteractionReceiver events, sending drag to movement, scroll and pinch to zoom, and click
 * to tap handling. It also plays the show and hide transitions. Init sets up water labels first,
 * then after the base init it creates the touch controller, gives the selection provider its
 * camera, and registers the island miniatures, each step waiting for the previous one. Listeners
 * are attached only when callers invoke InitMovementInteraction and InitTouchInteraction, and
 * StartHiding and Dispose detach them.
 */
using System;
using System.Collections;
using DG.Tweening;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class IslandMapContentController : SceneController<IslandMapContentController, IslandMapContentRoot>, IBackButtonHandler
	{
		[Inject]
		public MiniIslandControllerService MiniIslandControllerService { private get; set; }

		[Inject]
		public IslandMapSelectionProvider IslandMapSelectionProvider { private get; set; }

		[Inject]
		public IslandMapMovementController IslandMapMovementController { private get; set; }

		[Inject]
		public IslandMapZoomController IslandMapZoomController { private get; set; }
		
		[Inject]
		public IslandStateService IslandStateService { private get; set; }
		
		[Inject]
		public IslandMapInteractionService IslandMapInteractionService { private get; set; }

		private IslandMapTouchController islandMapTouchController;
		private WaterLabelsController waterLabelsController;

		/// <summary>
		/// Show reads island controllers from the registry that the last step fills, so Show must
		/// not run before this sequence completes.
		/// </summary>
		public override IEnumerator Init()
		{
			InitWaterLabelsController();
			return base.Init()
				.ContinueWith(() => InitInteraction())
				.ContinueWith(() => InitSelectionProvider())
				.ContinueWith(() => InitMiniIslandControllerService());
		}

		/// <summary>
		/// Snaps the camera to position, then starts zoom and centring on the current island over
		/// the same duration. Zoom and CenterAt both receive 6500 as the target size. The returned
		/// sequence activates the scene, waits a frame, sets cloud covers, then waits for the tint
		/// fade from FadeOutColor to FadeInColor.
		/// </summary>
		public IEnumerator Show(Vector3 position, float duration)
		{
			IslandMapMovementController.SetCameraPosition(position);
			IslandMapZoomController.ZoomUnnormalizedAsync(6500f, duration);
			IslandMapMovementController.CenterAt(MiniIslandControllerService.GetViewController(IslandStateService.State.CurrentIsland).GetCenter(), duration, 6500f);
			// The tint is written to sharedMaterial, so it affects every renderer using that
			// material, and the fade must start from the faded-out colour.
			SceneRoot.MapRenderer.sharedMaterial.SetColor("_TintColor", SceneRoot.FadeOutColor);
			SceneRoot.InputCanvas.gameObject.SetActive(true);
			return SceneRoot.gameObject.ActivateThenNextFrame()
							.ContinueWith(() => ShowCloudCovers())
							.ContinueWith(() => SceneRoot.MapRenderer.sharedMaterial.DOColor(SceneRoot.FadeInColor, "_TintColor", duration).Play().Await());
		}

		/// <summary>
		/// Listeners are removed before the fade so the player cannot drag or tap during it. The
		/// tween is not awaited, so callers time Hide themselves.
		/// </summary>
		public void StartHiding(float duration)
		{
			RemoveMovementListeners();
			RemoveTouchListeners();
			SceneRoot.MapRenderer.sharedMaterial.DOColor(SceneRoot.FadeOutColor, "_TintColor", duration).Play();
		}

		public void Hide()
		{
			SceneRoot.InputCanvas.gameObject.SetActive(false);
			SceneRoot.gameObject.SetActive(false);
			// Clearing the hook stops per-frame work while the scene is inactive.
			SceneRoot.LateUpdateAction = null;
		}

		public void InitMovementInteraction()
		{
			InitMovementControllers();
			AddMovementListeners();
		}

		/// <summary>
		/// Requires Init to have finished, since islandMapTouchController is created in
		/// InitInteraction and its Init builds the selection chain.
		/// </summary>
		public void InitTouchInteraction()
		{
			islandMapTouchController.Init();
			AddTouchListeners();
		}

		public void DisableTouchInput()
		{
			SceneRoot.TouchInteractionReceiver.enabled = false;
		}

		public void EnableTouchInput()
		{
			SceneRoot.TouchInteractionReceiver.enabled = true;
		}

		/// <summary>
		/// Listeners and the late-update hook are detached while SceneRoot is still available,
		/// before the base disposal.
		/// </summary>
		public override void Dispose()
		{
			SceneRoot.LateUpdateAction = null;
			waterLabelsController = null;
			RemoveTouchListeners();
			RemoveMovementListeners();
			base.Dispose();
		}

		public void EnableIslandLabels(IslandId island)
		{
			waterLabelsController.SetActive(island, true);
		}

		/// <summary>
		/// Clouds draw one sorting order above the canvas, so a canvas at 10 puts every cloud group
		/// at 11.
		/// </summary>
		public override void SetupCanvas(int sortingOrder)
		{
			base.SetupCanvas(sortingOrder);
			foreach (var sortingGroup in SceneRoot.CloudSortingGroups)
			{
				sortingGroup.sortingOrder = sortingOrder + 1;
			}
		}

		/// <summary>
		/// Called from Init.
		/// </summary>
		private void InitInteraction()
		{
			CreateTouchController();
			InitInteractionBoundary();

			SceneRoot.TouchInteractionReceiver.gameObject.SetActive(true);
		}

		private void AddTouchListeners()
		{
			if (islandMapTouchController == null)
				return;

			SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(islandMapTouchController.OnPointerClick);
		}

		/// <summary>
		/// The boundary collider is disabled so the selection raycast does not hit it, but its
		/// offset, size and edge radius still define the pan and zoom limits.
		/// </summary>
		private void InitInteractionBoundary()
		{
			SceneRoot.InteractionBoundary.enabled = false;
		}

		private void InitMovementControllers()
		{
			// The bounds use the collider's local offset and size, with no transform applied. For
			// example, offset (0,0) and size (100,50) give extents of 50 by 25 around the origin.
			Bounds bounds = new Bounds(SceneRoot.InteractionBoundary.offset, SceneRoot.InteractionBoundary.size);
			IslandMapMovementController.Init(bounds, SceneRoot.InteractionBoundary.edgeRadius, SceneRoot.MapCamera);
			IslandMapZoomController.Init(bounds, SceneRoot.MapCamera);
		}

		private void AddMovementListeners()
		{
			if (IslandMapMovementController != null)
			{
				SceneRoot.TouchInteractionReceiver.OnBeginDragAction.AddListener(IslandMapMovementController.BeginDrag);
				SceneRoot.TouchInteractionReceiver.OnDragAction.AddListener(IslandMapMovementController.Drag);
				SceneRoot.TouchInteractionReceiver.OnEndDragAction.AddListener(IslandMapMovementController.EndDrag);
			}

			if (IslandMapZoomController != null)
			{
				SceneRoot.TouchInteractionReceiver.OnScrollAction.AddListener(IslandMapZoomController.OnScroll);
				SceneRoot.TouchInteractionReceiver.OnEndScrollAction.AddListener(IslandMapZoomController.OnEndScroll);
				SceneRoot.TouchInteractionReceiver.OnPinchAction.AddListener(IslandMapZoomController.OnPinch);
				SceneRoot.TouchInteractionReceiver.OnEndPinchAction.AddListener(IslandMapZoomController.OnEndPinch);
			}
		}

		/// <summary>
		/// RemoveAllListeners clears every listener on these events, including any that were not
		/// added by AddMovementListeners.
		/// </summary>
		private void RemoveMovementListeners()
		{
			if (IslandMapMovementController != null)
			{
				SceneRoot.TouchInteractionReceiver.OnBeginDragAction.RemoveAllListeners();
				SceneRoot.TouchInteractionReceiver.OnDragAction.RemoveAllListeners();
				SceneRoot.TouchInteractionReceiver.OnEndDragAction.RemoveAllListeners();
			}

			if (IslandMapZoomController != null)
			{
				SceneRoot.TouchInteractionReceiver.OnScrollAction.RemoveAllListeners();
				SceneRoot.TouchInteractionReceiver.OnEndScrollAction.RemoveAllListeners();
				SceneRoot.TouchInteractionReceiver.OnPinchAction.RemoveAllListeners();
				SceneRoot.TouchInteractionReceiver.OnEndPinchAction.RemoveAllListeners();
			}
		}

		private void RemoveTouchListeners()
		{
			if (islandMapTouchController == null)
				return;

			SceneRoot.TouchInteractionReceiver.OnPointerClickAction.RemoveAllListeners();
		}

		private void InitMiniIslandControllerService()
		{
			MiniIslandControllerService.Init(SceneRoot.MiniIslandViews, SceneRoot.MapCamera);
		}

		/// <summary>
		/// The guard makes repeated Init calls keep the first labels controller.
		/// </summary>
		private void InitWaterLabelsController()
		{
			if (waterLabelsController != null)
				return;

			waterLabelsController = InjectionService.Inject(new WaterLabelsController());
			waterLabelsController.Init(SceneRoot.WaterLabelsView);
		}

		/// <summary>
		/// Walks every IslandId value and skips those with no miniature in the scene. Locked
		/// islands get covered with their water labels hidden, and the others are uncovered with
		/// labels shown.
		/// </summary>
		private void ShowCloudCovers()
		{
			var values = Enum.GetValues(typeof(IslandId));
			foreach (IslandId islandId in values)
			{
				var island = MiniIslandControllerService.GetViewController(islandId);
				if(island == null)
					continue;
				if (IslandStateService.IsLocked(islandId))
				{
					island.CoverImmediately();
					waterLabelsController.SetActive(islandId, false);
				}
				else
				{
					island.UncoverImmediately();
					waterLabelsController.SetActive(islandId, true);
				}
			}
		}

		private void InitSelectionProvider()
		{
			IslandMapSelectionProvider.Init(SceneRoot.MapCamera);
		}

		private void CreateTouchController()
		{
			if (islandMapTouchController != null)
				return;
			islandMapTouchController = InjectionService.Inject(new IslandMapTouchController());
		}

		/// <summary>
		/// The back button is ignored while the map or an island is loading or the map is closing.
		/// Otherwise it closes the map aimed at the current island's default camera position.
		/// </summary>
		public void OnBackButton()
		{
			if (!IslandMapInteractionService.IsLoadingMap
				&& !IslandMapInteractionService.IsLoadingIsland
				&& !IslandMapInteractionService.IsClosingMap)
			{
				IslandId currentIslandId = IslandStateService.State.CurrentIsland;
				IslandPosition islandPosition = new IslandPosition(currentIslandId, MiniIslandControllerService.GetDefaultIslandCameraPosition(currentIslandId));
				InjectionService.Inject(new CloseIslandMapCommand(islandPosition)).Execute();
			}
		}
	}
}
