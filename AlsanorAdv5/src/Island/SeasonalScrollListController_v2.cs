/*
 * Horizontal scroll list of seasonal collection items that uses a single cell type. Each data
 * update snaps the list back to its left edge and hides a decoration object. The drag listener
 * shows that object again only while the horizontal position is past the start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using static Alsanor.Adv5.Services.SeasonalConfig;

namespace Alsanor.Adv5.Island
{
	public class SeasonalScrollListController_v2 : ScrollRectController<CollectionItemConfig,
		SeasonalCellViewController_v2,
		SeasonalCellView_v2>
	{
		private GameObject scrollListDeco;

		public void Init(ScrollRect scrollRect, SeasonalCellView_v2 contentTemplate,
			GameObject scrollListDeco, List<SeasonalConfig.CollectionItemConfig> data)
		{
			// Stored before base.Init and UpdateData, because UpdateData deactivates it and would
			// throw on a null field.
			this.scrollListDeco = scrollListDeco;
			
			base.Init(scrollRect, new Dictionary<Type, SeasonalCellView_v2>
			{
				{typeof(SeasonalCellViewController_v2), contentTemplate}
			});

			UpdateData(data);

			RegisterDragListener();
		}
		
		public override void UpdateData(List<CollectionItemConfig> data)
		{
			ScrollRect.horizontalNormalizedPosition = 0f;
			ScrollRect.content.localPosition = new Vector3(0f, ScrollRect.content.localPosition.y);
			scrollListDeco.SetActive(false);
			
			base.UpdateData(data);
		}

		private void RegisterDragListener()
		{
			ScrollRect.onValueChanged.AddListener(pos =>
			{
				scrollListDeco.SetActive(pos.x > 0.0f);
			});
		}

		public override void Dispose()
		{
			// Removes every onValueChanged listener, including the drag listener registered in
			// Init.
			ScrollRect.onValueChanged.RemoveAllListeners();
			base.Dispose();
		}

		protected override Type GetCellViewControllerType(CollectionItemConfig cellData, int index)
		{
			return typeof(SeasonalCellViewController_v2);
		}
	}
}
