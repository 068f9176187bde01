/*
 * Scene root exposing a button template for the funnel touch overlay.
 */
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
	public class FunnelTouchOverlayRoot : SceneRoot<FunnelTouchOverlayRoot, FunnelTouchOverlayController>
	{
		public RectTransform ButtonTemplate;
	}
}
