/*
 * Wraps a swappable tooltips controller for the island scene and forwards most calls to it
 * unchanged. Two flags gate showing. isVisible records whether Display or Hide was last requested,
 * and enabled records whether tooltips are allowed at all. Tooltips are shown only when both are
 * true, so Enable after Hide shows nothing. ReInit replaces the inner controller with a fresh one
 * bound to the scene root. InitForFriends installs a null controller and leaves tooltips disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class IslandTooltipsController : SceneController<IslandTooltipsController, IslandTooltipsRoot>
	{
		private ITooltipsController tooltipsController;
		/// <summary>
		/// Kept apart from enabled so Enable can restore whatever Display or Hide last asked for.
		/// </summary>
		private bool isVisible;
		private bool enabled;

		public override IEnumerator Init() {
			ReInit();
			return base.Init();
		}

		public void ReInit() {
			enabled = true;
			isVisible = true;
			// The previous controller is disposed before its replacement is created and
			// initialised.
			tooltipsController.SafeDispose();
			tooltipsController = InjectionService.Inject(new TooltipsController());
			tooltipsController.Init(SceneRoot);
		}

		public void InitForFriends() {
			enabled = false;
			// With enabled false, Display alone shows nothing; a later Enable still calls Display
			// if isVisible is true.
			tooltipsController = InjectionService.Inject(new NullTooltipsController());
		}

		public override void Dispose() {
			tooltipsController.SafeDispose();
			base.Dispose();
		}

		public void Refresh() {
			tooltipsController.Refresh();
		}

		public void Display() {
			isVisible = true;

			// Visibility is always recorded, but tooltips only show while enabled.
			if (enabled) {
				tooltipsController.Display();
			}
		}

		public void Hide() {
			isVisible = false;
			// Hide and Disable both hide at once, each clearing only its own flag.
			tooltipsController.Hide();
		}

		public void Enable() {
			enabled = true;
			
			if (isVisible) {
				tooltipsController.Display();
			}
		}

		public void Disable() {
			enabled = false;
			tooltipsController.Hide();
		}

		public void CreateTooltip(IsoItemState isoItem) {
			tooltipsController.CreateTooltip(isoItem);
		}

		public bool RemoveTooltip(IsoItemState isoItem) {
			return tooltipsController.RemoveTooltip(isoItem);
		}

		public void ExecuteTooltipAction(IsoItemState isoItem) {
			tooltipsController.ExecuteTooltipAction(isoItem);
		}

		public void TrySetActiveAndSort(IslandTooltipView tooltip) {
			tooltipsController.TrySetActiveAndSort(tooltip);
		}

		public void RemoveFromActiveTooltips(IslandTooltipView tooltip) {
			tooltipsController.RemoveFromActiveTooltips(tooltip);
		}

		public List<IslandTooltipView> GetActiveTooltips() {
			return tooltipsController.GetActiveTooltips();
		}

		public List<T> GetActiveTooltips<T>() where T : IslandTooltipView {
			return tooltipsController.GetActiveTooltips<T>();
		}

		public void RegisterSingleTooltipDisplay<T>(T tooltipDisplay, int sortingIndex) where T : TooltipViewController {
			tooltipsController.RegisterSingleTooltipDisplay(tooltipDisplay, sortingIndex);
		}

		public void UnregisterSingleTooltipDisplay<T>(int sortingIndex) where T : TooltipViewController {
			tooltipsController.UnregisterSingleTooltipDisplay<T>(sortingIndex);
		}

		public bool ShouldRespond<T>(T tooltipDisplay) where T : TooltipViewController {
			return tooltipsController.ShouldRespond(tooltipDisplay);
		}
	}
}
