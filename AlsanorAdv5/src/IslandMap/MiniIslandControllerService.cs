/*
 * Registry from IslandId to the controller of that island's miniature, filled by Init from the
 * scene's views. GetViewController returns null for islands without a miniature.
 * GetDistanceBetween and GetDefaultIslandCameraPosition use the controller directly, so they need
 * a registered island.
 */
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class MiniIslandControllerService
	{
		[Inject]
		public IslandViewConfigService IslandViewConfigService { private get; set; }

		private readonly Log Log = Log.Logger<MiniIslandControllerService>();

		private readonly Dictionary<IslandId, MiniIslandController> controllers = new Dictionary<IslandId, MiniIslandController>();

		public Camera RenderCamera { get; private set; }

		/// <summary>
		/// Clearing first makes a repeated Init replace the registry. On a duplicate IslandId the
		/// first view is kept and an error is logged.
		/// </summary>
		public void Init(MiniIslandView[] islandMiniatures, Camera renderCamera)
		{
			RenderCamera = renderCamera;
			controllers.Clear();
			foreach (var view in islandMiniatures)
			{
				var success = controllers.TryAdd(view.Island, new MiniIslandController(view));
				if (!success)
				{
					Log.Error(string.Format("Duplicate island miniature: {0}", view.Island));
				}
			}
		}

		public MiniIslandController GetViewController(IslandId island)
		{
			return controllers.GetValueOrDefault(island);
		}
		
		public float GetDistanceBetween(Vector3 cameraPosition, IslandId island)
		{
			MiniIslandController controller = controllers.GetValueOrDefault(island);
			// Converting to Vector2 drops depth, so a centre at (3,4,10) and a camera at (0,0,-10)
			// are 5 apart.
			return Vector2.Distance(controller.GetCenter(), cameraPosition);
		}

		public Vector3 GetDefaultIslandCameraPosition(IslandId island)
		{
			// For example, a default position of (10,5,0) with an offset of (2,1) gives (8,4,0).
			return GetViewController(island).GetDefaultCameraPosition() - (Vector3) IslandViewConfigService.GetIslandMapOffset(island);
		}
	}
}
