/*
 * Top-aligned tooltip shown while the storage inbox bucket holds any stored items. Tapping its
 * button injects the open-storage command with the source "on_tooltip" and starts it.
 */
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class StorageTooltipController : TooltipViewController
	{
		[Inject]
		public StorageStateService StorageStateService { get; set; }

		[Inject]
		public InjectionService InjectionService { get; set; }

		protected override void Display(IslandTooltipView view) {
			AddListeners(view as StorageTooltipView);
		}

		private void AddListeners(StorageTooltipView view) {
			// Clearing first keeps a single handler on a reused view, however often Display runs.
			view.StorageButton.onClick.RemoveAllListeners();
			view.StorageButton.onClick.AddListener(OnStorageButton);
		}

		public override bool DoesRespond() {
			return StorageStateService.AnyStoredIsoItems(StorageStateService.BucketType.Inbox);
		}

		private void OnStorageButton() {
			InjectionService.Inject(new OpenStorageCommand("on_tooltip")).Execute().StartAndCatch();
		}

		public override Alignment GetAlignment() {
			return Alignment.Top;
		}

		public override Vector2 Offset(){
			// The storage constants' cargo ship top offset positions this tooltip.
			return StorageConstants.CargoShipTopOffset;
		}
	}
}
