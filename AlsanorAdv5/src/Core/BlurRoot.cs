/*
 * Scene root holding the blur target image, its settings and a fallback overlay color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{

	public class BlurRoot : SceneRoot<BlurRoot, BlurController>
	{
		public RawImage BluredImage;
		public BlurCameraSnapshotSettings blurSettings;

		public Color FallbackOverlayColor;
	}
}
