/*
 * Maps a world point to canvas units from the lower-left corner by scaling its viewport point by
 * the canvas size, e.g. (0.5, 0.25) on 1920×1080 gives (960, 270).
 */
using UnityEngine;
using UnityEngine.UI;
using Rect = UnityEngine.Rect;

namespace Alsanor.Adv5.Cutscene
{
	public static class HighlightMaskExtensions
	{
		public static Vector2 WorldToSpotlightPos(this HighlightMask mask, Vector3 worldPos, Camera camera, RectTransform canvasRect)
		{
			var posViewPort = camera.WorldToViewportPoint(worldPos);
			return new Vector2(posViewPort.x * canvasRect.rect.size.x, posViewPort.y * canvasRect.rect.size.y);
		}
	}
}
