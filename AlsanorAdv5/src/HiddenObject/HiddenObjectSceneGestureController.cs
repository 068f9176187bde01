/*
 * Drag pans the scene camera opposite the pointer delta, clamps it to screen bounds, then syncs
 * other cameras.
 */
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	public class HiddenObjectSceneGestureController : SceneGestureController
	{
		public void OnDrag(PointerEventData eventData)
		{
			sceneCamera.TranslateInScreenSpace(-eventData.delta);
			ClampCameraToScreenBounds();
			UpdateOtherCameras();
		}
	}
}
