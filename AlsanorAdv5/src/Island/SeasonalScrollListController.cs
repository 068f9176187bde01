/*
 * Feeds the seasonal collection items into a scroll list built from one SeasonalCellView template,
 * with SeasonalCellViewController for every cell. Replacing the data rewinds the list to its left
 * edge and hides a decoration object. Scrolling away from that edge shows the decoration again.
 * Init must run first, because UpdateData and Dispose use the ScrollRect and decoration it stores.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SeasonalConfig = Alsanor.Adv5.Services.SeasonalConfig;

namespace Alsanor.Adv5.Island
{
	public class SeasonalScrollListController : ScrollRectController<SeasonalConfig.CollectionItemConfig, SeasonalCellViewController, SeasonalCellView>
	{
		private GameObject scrollListDeco;

		public void Init(ScrollRect scrollRect, SeasonalCellView contentTemplate, GameObject scrollListDeco, List<SeasonalConfig.CollectionItemConfig> data)
		{
			this.scrollListDeco = scrollListDeco;
			// The map has one entry, so every cell uses the single template.
			base.Init(scrollRect, new Dictionary<Type, SeasonalCellView> { { typeof(SeasonalCellViewController), contentTemplate } });
			UpdateData(data);
			RegisterDragListener();
		}

		public override void UpdateData(List<SeasonalConfig.CollectionItemConfig> data)
		{
			ScrollRect.horizontalNormalizedPosition = 0.0f;
			ScrollRect.content.localPosition = new Vector3(0f, ScrollRect.content.localPosition.y);
			scrollListDeco.SetActive(false);
			base.UpdateData(data);
		}

		private void RegisterDragListener() => ScrollRect.onValueChanged.AddListener(delegate(Vector2 pos) {
			// The decoration shows as soon as the normalized horizontal position rises above 0,
			// and hides again back at the start.
			scrollListDeco.SetActive(pos.x > 0f);
		});

		public override void Dispose()
		{
			// Removes every onValueChanged listener on this ScrollRect, not only the one added
			// above.
			ScrollRect.onValueChanged.RemoveAllListeners();
			base.Dispose();
		}

		protected override Type GetCellViewControllerType(SeasonalConfig.CollectionItemConfig cellData, int index) => typeof(SeasonalCellViewController);
	}
}
