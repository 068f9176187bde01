/*
 * Opens the island map from the island view as an asynchronous sequence. If the map is already
 * loading, storage is active, or an iso item interaction mode is set, it returns a single
 * end-of-frame yield and does nothing. Otherwise it tracks the open, saves tooltip data, flags the
 * map as loading and blocks touch. It then chains loading the map scene additively,
 * initialization, hiding the island UI, zooming the island out while blending the map in, the
 * island-to-map switch, unblocking touch and clearing the loading flag.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandMap;
using Alsanor.Adv5.Tutorial;
using Alsanor.Adv5.Hud;
using Vector3 = UnityEngine.Vector3;
using System.Collections.Generic;

namespace Alsanor.Adv5.IslandMap
{
	public class OpenIslandMapCommand : ICommandAsync
	{
		private const float ZoomInTime = 1f;

		private readonly string trackingSource;
		/// <summary>
		/// Read from the current island's config before loading. It is added to the island camera
		/// position when the map is shown.
		/// </summary>
		private Vector3 islandOffset;
		/// <summary>
		/// Set by a continuation once the map scene has loaded. BlendMapIn calls Show on it later
		/// in the chain.
		/// </summary>
		private IslandMapContentController islandMapContentController;

		/// <summary>
		/// Start of the island zoom. GetRemainingZoomInTime measures what is left of ZoomInTime
		/// from this value.
		/// </summary>
		private DateTime zoomInStartTime;

		public OpenIslandMapCommand(string trackingSource)
		{
			this.trackingSource = trackingSource;
		}

		[Inject]
		public SceneLoader SceneLoader
		{
			private get;
			set;
		}

		[Inject]
		public IslandTooltipsController IslandTooltipsController
		{
			private get;
			set;
		}

		[Inject]
		public HudController HudController
		{
			private get;
			set;
		}

		[Inject]
		public InjectionService InjectionService
		{
			private get;
			set;
		}

		[Inject]
		public IslandZoomController IslandZoomController
		{
			private get;
			set;
		}

		[Inject]
		public IslandViewConfigService IslandViewConfigService
		{
			private get;
			set;
		}

		[Inject]
		public IslandStateService IslandStateService
		{
			private get;
			set;
		}

		[Inject]
		public ITrackingService TrackingService
		{
			private get;
			set;
		}

		[Inject]
		public StorageInteractionService StorageInteractionService
		{
			private get;
			set;
		}

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService
		{
			private get;
			set;
		}

		[Inject]
		public IsoItemInteractionService IsoItemInteractionService
		{
			private get;
			set;
		}

		[Inject]
		public IslandMovementController IslandMovementController
		{
			private get;
			set;
		}

		[Inject]
		public IslandMapZoomController IslandMapZoomController
		{
			private get;
			set;
		}

		[Inject]
		public IScheduler Scheduler
		{
			private get;
			set;
		}

		public IEnumerator Execute()
		{
			// The skip path still returns an enumerator, so callers can iterate the result either
			// way.
			if (!ShallExecute())
			{
				return Coroutines.Coroutines.Yield(AwaitConstants.WaitForEndOfFrame);
			}

			TrackUIUsage();
			islandOffset = IslandViewConfigService.GetIslandMapOffset(IslandStateService.State.CurrentIsland);
			InjectionService.Inject(new SaveTooltipsDataCommand()).Execute();
			// Set before loading so that a second call is rejected by ShallExecute until the final
			// continuation clears the flag.
			IslandMapInteractionService.IsLoadingMap = true;
			InjectionService.Inject(new BlockTouchCommand()).Execute();


			return SceneLoader.Load<IslandMapController>(typeof(IslandMapRoot), LoadSceneMode.Additive, true)
			                  .ContinueWith(controller => controller.Init())
			                  .ContinueWith(() => islandMapContentController = SceneLoader.GetLoadedController<IslandMapContentController>())
			                  .ContinueWith(() => InjectionService.Inject(new PrepareIslandMapCommand()).Execute())
			                  .ContinueWith(HideIslandUI)
			                  .ContinueWith(ZoomIslandOut)
			                  .ContinueWith(() =>
			                  {
				                  InjectionService.Inject(new SwitchIslandToIslandMapCommand()).Execute();
			                  })
			                  .ContinueWith(() =>
			                  {
				                  InjectionService.Inject(new UnblockTouchCommand()).Execute();
			                  })
			                  .ContinueWith(() =>
			                  {
				                  var stillLoading = false;
				                  IslandMapInteractionService.IsLoadingMap = stillLoading;
				                  return stillLoading;
			                  });
		}

		private bool ShallExecute()
		{
			return !IslandMapInteractionService.IsLoadingMap
			       && !StorageInteractionService.IsStorageActive()
			       && IsoItemInteractionService.GetMode() == IsoItemInteractionMode.None;
		}

		private void HideIslandUI()
		{
			HudController.Display(HudGroupType.None);
			IslandTooltipsController.Hide();
			InjectionService.Inject(new HideIslandUICommand(typeof(IslandMapController))).Execute();
		}

		private IEnumerator ZoomIslandOut()
		{
			zoomInStartTime = Scheduler.UtcNow;
			IslandZoomController.Zoom(ZoomInTime, 1f);

			return BlendMapIn();
		}

		private IEnumerator BlendMapIn()
		{
			// Waits until at least half of the one-second zoom has passed. For example, at 0.3 s
			// elapsed 0.7 s remain and it yields another frame; at 0.6 s elapsed 0.4 s remain and
			// it proceeds.
			while (GetRemainingZoomInTime() > 0.5f)
			{
				yield return null;
			}

			// Matches the map's zoom to the island's current zoom value before the map is shown.
			IslandMapZoomController.ZoomAt(IslandZoomController.GetZoomValue());
			// Uses the time still left in the island zoom, at most 0.5 s here, as the show
			// duration, so both end together.
			yield return islandMapContentController.Show(IslandMovementController.GetCameraPosition() + islandOffset, GetRemainingZoomInTime());
		}

		private void TrackUIUsage()
		{
			var eventData = new Dictionary<string, object>();

			eventData.SafeAdd("feature", "island_map");
			eventData.SafeAdd("user_action", "open");
			eventData.SafeAdd("source", trackingSource);

			TrackingService.Track("ui_usage", eventData);
		}

		private float GetRemainingZoomInTime()
		{
			// The clamp keeps the result between 0 and ZoomInTime. For example, 1.4 s elapsed
			// gives -0.4, which clamps to 0.
			var elapsedTime = (float)(Scheduler.UtcNow - zoomInStartTime).TotalSeconds;
			return Mathf.Clamp(ZoomInTime - elapsedTime, 0f, ZoomInTime);
		}
	}
}
