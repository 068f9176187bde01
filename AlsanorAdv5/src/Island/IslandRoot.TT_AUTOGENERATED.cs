/*
 * Scene root for the island that lists its sub-scenes in groups: the ones loaded with the scene,
 * the ones loaded after it, the deferred ones, and a smaller deferred set for the tutorial. It
 * also holds the debug tools prefab and the island view config.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.SceneBrowser;

namespace Alsanor.Adv5.Island {
	public class IslandRoot : SceneRoot<IslandRoot, IslandController> {
		public GameObject DebugToolsPrefab;

		public IslandViewConfig IslandViewConfig;

		public override Type[] GetSubScenes() {
			// Do not reorder. Will break SubScene dependencies!
			return new Type[] {
				typeof(HudRoot),
				typeof(IslandConstructionRoot),
				typeof(IslandIsometryRoot),
				typeof(IslandTooltipsRoot),
				typeof(IslandContextMenuRoot),
				typeof(IslandUIRoot),
				typeof(DooberUIRoot),
				typeof(StarboxPopupRoot)
			};
		}

		/// <summary>
		/// Not an override, unlike the two other lists, so whatever loads the scene must call this
		/// one itself.
		/// </summary>
		public Type[] GetPostLoadSubScenes() {
			return new Type[] {
				typeof(StorageRoot)
			};
		}

		public override Type[] GetDeferredSubScenes() {
			return new Type[] {
				typeof(ShopPopupRoot),
				typeof(SceneBrowserRoot),
				typeof(PhotobookRoot),
				typeof(LandmarkPopupRoot)
			};
		}

		/// <summary>
		/// Holds only the first two deferred scenes, the shop popup and the scene browser.
		/// </summary>
		public Type[] GetDeferredTutorialScenes() {
			return new Type[]
			{
				typeof(ShopPopupRoot),
				typeof(SceneBrowserRoot)
			};
		}
	}
}
