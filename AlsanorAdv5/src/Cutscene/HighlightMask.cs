/*
 * A RawImage whose uvRect is recomputed whenever Size or Center is set, so its texture appears at
 * Size and centered on Center, measured from the rect's lower-left corner.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace Alsanor.Adv5.Cutscene
{
	[AddComponentMenu("UI/Highlight Mask", 12)]
	public class HighlightMask : RawImage
	{

		[SerializeField, HideInInspector]
		private Vector2 size;
		public Vector2 Size
		{
			get
			{
				return size;
			}
			set
			{
				this.size = Vector2.Max(Vector2.zero, value);
				base.uvRect = GetUVRect();
			}
		}

		[SerializeField, HideInInspector]
		private Vector2 center;
		public Vector2 Center 
		{ 
			get
			{
				return center;
			}
			set
			{
				this.center = value;
				base.uvRect = GetUVRect();
			}
		}

		public Rect GetUVRect()
		{
			var rect = new Rect();
			// Rect 1000×500, size 200×100, center (500, 250): width and height 5, x -2, y -2, so
			// the texture covers 400 to 600 across. A zero size component gives non-finite UVs.
			rect.width = base.rectTransform.rect.width / size.x;
			rect.height = base.rectTransform.rect.height / size.y;
			rect.x = (-(center.x - size.x / 2f)) / size.x;
			rect.y = (-(center.y - size.y / 2f)) / size.y;

			return rect;
		}
	}
}
