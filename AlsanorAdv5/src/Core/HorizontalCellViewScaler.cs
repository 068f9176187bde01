/*
 * Each frame, scales and shifts a cell by how far its parent sits horizontally from the viewport's
 * anchored x, minus HorizontalOffset, shrinking it toward MinScale as that distance nears the
 * viewport width.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	public class HorizontalCellViewScaler : MonoBehaviour
	{
		public float MinScale = 0.8f;
		public float MaxScale = 1f;

		public RectTransform ViewPort;

		//local offset
		public float HorizontalOffset;
		public float VerticalOffset;

		private float Distance;
		private float Scale;

		void OnEnable()
		{
			// Applies the layout at once on enable rather than waiting for the next frame.
			Update();
		}

		public void Update()
		{
			Distance = ViewPort.anchoredPosition.x - transform.parent.position.x - HorizontalOffset;
			Scale = Mathf.Max(0f, GetScaleFactor(Distance, ViewPort.rect.width, MinScale, MaxScale));

			transform.localScale = Scale * Vector3.one;

			var localPos = (Vector2)transform.localPosition;
			localPos.x = HorizontalOffset + GetLocalOffset(Distance, Scale, MaxScale);
			localPos.y = VerticalOffset;
			transform.localPosition = localPos;
		}

		/// <summary>
		/// Returns a scale factor between maxScale and minScale according to the cell's
		/// distance from the center (specified by its RectTransform, width).
		/// </summary>
		public static float GetScaleFactor(float distance, float viewPortSize, float minScale, float maxScale)
		{
			// A distance equal to the viewport width gives factor 1 and MinScale; Mathf.Lerp
			// clamps the factor to 0..1, so larger distances stay at MinScale.
			var factor = Mathf.Abs(distance) / viewPortSize;

			return Mathf.Lerp(maxScale, minScale, factor);
		}

		public static float GetLocalOffset(float distance, float scale, float maxScale)
		{
			// With MaxScale 1 and scale 0.8, term is 0.9, so the cell is pulled by a tenth of the
			// distance.
			float term = (maxScale + scale) / 2f;

			return distance * (1 - term);
		}
	}
}
