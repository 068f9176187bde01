/*
 * Holds the island map scene's inspector references, which IslandMapContentController reads. It
 * also gives the input canvas the shared UI camera.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
	public class IslandMapContentRoot : SceneRoot<IslandMapContentRoot, IslandMapContentController>
	{
		public Canvas InputCanvas;

		public Camera MapCamera;

		public BoxCollider2D InteractionBoundary;

		public TouchInteractionReceiver TouchInteractionReceiver;

		public Color FadeOutColor;

		public Color FadeInColor;

		public MeshRenderer MapRenderer;

		public MiniIslandView[] MiniIslandViews;

		public Transform MarkerParent;
		
		public WaterLabelsView WaterLabelsView;

		public SortingGroup[] CloudSortingGroups;

		/// <summary>
		/// The camera is assigned only when none is set, so a camera chosen in the inspector is
		/// kept.
		/// </summary>
		protected override void AssignUiCamera()
		{
			if (InputCanvas.worldCamera == null)
			{
				InputCanvas.worldCamera = UICameraService.UICamera;
			}
		}
	}
}
