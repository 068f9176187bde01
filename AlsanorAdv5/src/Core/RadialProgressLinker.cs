/*
 * Moves this object along a circle of the given radius around the ProgressBar's local position, at
 * an angle matching the bar's fillAmount, and can also rotate it; this runs in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
	[ExecuteInEditMode]
	public class RadialProgressLinker : MonoBehaviour
	{
		public Image ProgressBar;

		[SerializeField]
		private bool Rotate;

		[SerializeField]
		private float RotationBase;

		Vector3 center;

		[SerializeField]
		float radius ;

		float cachedProgress;

		public void Update()
		{
			// Recomputes only when fillAmount has changed since the last update.
			if (ProgressBar.fillAmount != cachedProgress)
			{
				UpdatePosition(ProgressBar.fillAmount);
				cachedProgress = ProgressBar.fillAmount;
			}
		}

		void UpdatePosition(float progress)
		{
			center = ProgressBar.transform.localPosition;
			
			float angle = progress * (Mathf.PI * 2);

			// Progress 0.25 gives angle pi/2, so x is center.x plus radius and y is center.y.
			float x = center.x + Mathf.Sin( angle ) * radius;
			float y = center.y + Mathf.Cos( angle ) * radius;

			transform.localPosition = new Vector3( x, y, transform.localPosition.z );

			if (Rotate)
			{
				transform.localRotation = Quaternion.AngleAxis(RotationBase +  360 * progress, Vector3.back);
			}
		}
	}
}
