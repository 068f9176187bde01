using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Adv5.Cutscene
{
	/// <summary>
	/// This also runs in the editor, so the handle follows the bar while it is edited.
	/// </summary>
	[ExecuteInEditMode]
	public class LinearProgressLinker : MonoBehaviour
	{
		public Image ProgressBar;

		private float cachedProgress;

		public void Update()
		{
			// A 0.001 threshold skips repositioning when the fill has barely changed.
			if (Math.Abs(ProgressBar.fillAmount - cachedProgress) > 0.001)
			{
				UpdatePosition(ProgressBar.fillAmount);
				cachedProgress = ProgressBar.fillAmount;
			}
		}

		public void UpdatePosition(float progress)
		{
			var max = ProgressBar.transform.localPosition;
			// The handle sits at the bar's position plus fill times width, e.g. width 300 and fill
			// 0.5 give 150.
			max.x += ProgressBar.rectTransform.rect.width * progress;

			// Handle and stencil are parents to Bar, have to apply to local position to have the same effect
			transform.localPosition = new Vector3(max.x, max.y, transform.localPosition.z);
		}
	}
}
