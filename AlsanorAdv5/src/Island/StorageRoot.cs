/*
 * Holds the scene references that the storage controller reads: the sliding panel and its hidden
 * offset, the slot list view, the doober pool and prefab, the close button, the title, the four
 * category tabs and the message panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;
using Alsanor.Utils;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Alsanor.Adv5.Island
{
	public class StorageRoot : SceneRoot<StorageRoot, StorageController>
	{
		[Header("Panel")]
		public RectTransform StoragePanel;
		/// <summary>
		/// Anchored x where the panel rests while hidden. Init parks the panel here, and the
		/// slide-out tweens back to it.
		/// </summary>
		public float OutPosition = -950f;

		[Header("List")] 
		public StorageListView StorageListView;

		[Header("Pool")]
		public SpawnPool Pool;
		public IsoItemDooberView IsoItemDooberPrefab;

		[Header("CloseButton")]
		public Button CloseButton;
		
		[Header("Title")]
		public TextMeshProUGUI TitleText;
		
		[Header("Category tabs")]
		public RectTransform CategoryHighlight;
		public TabAnimationData CategoryTabAnimationData;
		public TabView CategoryTabInstants;
		public TabView CategoryTabDecorations;
		public TabView CategoryTabAll;
		public TabView CategoryTabSeasonals;
		
		[Header("Message panel")]
		public StorageMessagePanelView MessagePanel;
	}
}
