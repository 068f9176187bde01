using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// The island's tooltip system: every item gets a display chain (the tooltip shown above it,
	/// the first that responds) and an action chain (the hint floated when it is tapped). The
	/// tooltips are refreshed every second, so timers count down and a tooltip follows its item's
	/// state (a finished upgrade, an aviary's next phase).
	/// </summary>
	public class TooltipsController : ITooltipsController
	{
		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		private IDisposable scheduledRefresh;

		private IslandTooltipsRoot root;
		private bool isVisible = true;
		private readonly Dictionary<IsoItemState, TooltipDisplayChain> displayChains = new Dictionary<IsoItemState, TooltipDisplayChain>();
		private readonly Dictionary<IsoItemState, TooltipActionChain> actionChains = new Dictionary<IsoItemState, TooltipActionChain>();
		private readonly List<Component> createdViews = new List<Component>();
		private readonly List<IslandTooltipView> activeTooltips = new List<IslandTooltipView>();
		/// <summary>
		/// Per tooltip type, the displays that share one on-screen slot, by sorting index; only
		/// the lowest index may respond.
		/// </summary>
		private readonly Dictionary<Type, SortedDictionary<int, TooltipViewController>> singleDisplays = new Dictionary<Type, SortedDictionary<int, TooltipViewController>>();

		public void Init(IslandTooltipsRoot view) {
			root = view;
			scheduledRefresh = Scheduler.ScheduleSecond(GetType().ToString(), Refresh);
		}

		public void Refresh() {
			foreach (var chain in displayChains) {
				Refresh(chain.Key, chain.Value);
			}
			foreach (var chain in actionChains.Values) {
				chain.UpdatePosition(root.Canvas);
			}
		}

		private void Refresh(IsoItemState isoItem, TooltipDisplayChain chain) {
			var active = isVisible ? chain.GetActiveTooltip() : null;
			foreach (var tooltip in chain.ChainDictionary[isoItem]) {
				if (tooltip != active) {
					tooltip.Hide();
					RemoveFromActiveTooltips(tooltip.View);
				}
			}
			if (active == null) {
				return;
			}
			active.Display();
			active.View.transform.position = Grid.WorldPositionUsingAlignment(isoItem.Origin, isoItem.Config.Size, active.GetAlignment()) + (Vector3) active.Offset();
			TrySetActiveAndSort(active.View);
		}

		public void Display() {
			isVisible = true;
			Refresh();
		}

		public void Hide() {
			isVisible = false;
			Refresh();
		}

		public void CreateTooltip(IsoItemState isoItem) {
			RemoveTooltip(isoItem);

			var displayChain = new TooltipDisplayChain();
			foreach (var (tooltip, template) in DisplayTooltipsFor(isoItem)) {
				InjectionService.Inject(tooltip).Init(isoItem, CreateView(template));
				displayChain.Add(isoItem, tooltip);
			}
			if (displayChain.ChainDictionary.Count > 0) {
				displayChains.Add(isoItem, displayChain);
				Refresh(isoItem, displayChain);
			}

			var actionChain = new TooltipActionChain();
			var any = false;
			foreach (var tooltip in ActionTooltipsFor(isoItem)) {
				InjectionService.Inject(tooltip).Init(isoItem, CreateView(root.FloatingTooltipView));
				actionChain.Add(tooltip);
				any = true;
			}
			if (any) {
				actionChains.Add(isoItem, actionChain);
			}
		}

		/// <summary>
		/// The tooltips an item can show, highest priority first. The storage, visit-friends, truck,
		/// mailbox (its unread letters) and plane (the network's) static items show their own, the other static items and the
		/// regions none (they have no levels); any other item its upgrade timer, then its coins
		/// (landmarks: aviary, then energy), then whether an upgrade is available.
		/// </summary>
		private IEnumerable<(TooltipViewController, IslandTooltipView)> DisplayTooltipsFor(IsoItemState isoItem) {
			switch (isoItem.Config.Id) {
				case "storage": yield return (new StorageTooltipController(), root.StorageTooltipView); yield break;
				case "visit_friends": yield return (new VisitFriendsBoatTooltipController(), root.VisitFriendsBoatTooltipView); yield break;
				case "truck": yield return (new DailyLoginBonusTooltipController(), root.DailyLoginBonusTooltipView); yield break;
				case "mailbox": yield return (new MailboxTooltipController(), root.MailboxTooltipView); yield break;
				case "alsanor_network": yield return (new AlsanorNetworkTooltipController(), root.AlsanorNetworkTooltipView); yield break;
			}
			if (isoItem.Config.Category.IsStaticItem() || isoItem.Config.Category.IsRegion()) {
				yield break;
			}
			if (isoItem.Config.Category == IsoItemCategory.Landmark) {
				yield return (new AviaryTooltipController(), root.AviaryTooltipView);
				yield return (new LandmarkEnergyTooltipController(), root.LandmarkEnergyTooltipView);
				yield break;
			}
			yield return (new TimerTooltipController(), root.TimerTooltipView);
			yield return (new CoinTooltipController(), root.CoinTooltipView);
			yield return (new UpgradeAvailableTooltipController(), root.UpgradeAvailableTooltipView);
		}

		/// <summary>
		/// The hints floated when an item is tapped: a region that no land touches, a landmark
		/// still locked, the cargo ship while storage is locked.
		/// </summary>
		private IEnumerable<FloatingTooltipController> ActionTooltipsFor(IsoItemState isoItem) {
			if (isoItem.Config.Category == IsoItemCategory.Region) {
				yield return new RegionNotAdjacentTooltipController();
			}
			else if (isoItem.Config.Category == IsoItemCategory.Landmark && !SceneStateService.IsIsoItemUnlocked(isoItem.Config)) {
				yield return new LandmarkLockedTooltipController();
			}
			else if (isoItem.Config.Id == "storage") {
				yield return new StorageLockedTooltipController();
			}
		}

		private T CreateView<T>(T template) where T : IslandTooltipView {
			var view = UnityEngine.Object.Instantiate(template, root.TooltipsContainer);
			view.gameObject.SetActive(false);
			createdViews.Add(view);
			return view;
		}

		public bool RemoveTooltip(IsoItemState isoItem) {
			actionChains.Remove(isoItem);
			TooltipDisplayChain chain;
			if (!displayChains.TryGetValue(isoItem, out chain)) {
				return false;
			}
			displayChains.Remove(isoItem);
			foreach (var tooltip in chain.ChainDictionary[isoItem]) {
				tooltip.Hide();
				RemoveFromActiveTooltips(tooltip.View);
			}
			chain.Dispose();
			return true;
		}

		public void ExecuteTooltipAction(IsoItemState isoItem) {
			TooltipActionChain chain;
			if (actionChains.TryGetValue(isoItem, out chain)) {
				chain.Execute();
				chain.UpdatePosition(root.Canvas);
			}
		}

		/// <summary>
		/// Adds a shown tooltip to the active ones and orders them so lower tooltips draw in front.
		/// </summary>
		public void TrySetActiveAndSort(IslandTooltipView tooltip) {
			if (!activeTooltips.Contains(tooltip)) {
				activeTooltips.Add(tooltip);
			}
			var sorted = activeTooltips.OrderByDescending(t => t.transform.position.y).ToList();
			for (var i = 0; i < sorted.Count; i++) {
				sorted[i].transform.SetSiblingIndex(i);
			}
		}

		public void RemoveFromActiveTooltips(IslandTooltipView tooltip) {
			activeTooltips.Remove(tooltip);
		}

		public List<IslandTooltipView> GetActiveTooltips() {
			return new List<IslandTooltipView>(activeTooltips);
		}

		public List<T> GetActiveTooltips<T>() where T : IslandTooltipView {
			return activeTooltips.OfType<T>().ToList();
		}

		public void RegisterSingleTooltipDisplay<T>(T tooltipDisplay, int sortingIndex) where T : TooltipViewController {
			SortedDictionary<int, TooltipViewController> displays;
			if (!singleDisplays.TryGetValue(typeof(T), out displays)) {
				displays = new SortedDictionary<int, TooltipViewController>();
				singleDisplays.Add(typeof(T), displays);
			}
			displays[sortingIndex] = tooltipDisplay;
		}

		public void UnregisterSingleTooltipDisplay<T>(int sortingIndex) where T : TooltipViewController {
			SortedDictionary<int, TooltipViewController> displays;
			if (singleDisplays.TryGetValue(typeof(T), out displays)) {
				displays.Remove(sortingIndex);
			}
		}

		public bool ShouldRespond<T>(T tooltipDisplay) where T : TooltipViewController {
			SortedDictionary<int, TooltipViewController> displays;
			if (!singleDisplays.TryGetValue(typeof(T), out displays) || displays.Count == 0) {
				return true;
			}
			return displays.Values.First() == tooltipDisplay;
		}

		public void Dispose() {
			scheduledRefresh.SafeDispose();
			scheduledRefresh = null;
			foreach (var chain in displayChains.Values) {
				chain.Dispose();
			}
			displayChains.Clear();
			actionChains.Clear();
			activeTooltips.Clear();
			foreach (var view in createdViews) {
				if (view != null) {
					UnityEngine.Object.Destroy(view.gameObject);
				}
			}
			createdViews.Clear();
		}
	}
}
