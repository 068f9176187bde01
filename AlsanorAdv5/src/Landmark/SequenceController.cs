using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Landmark
{
	/// <summary>
	/// One step of a landmark's (or a hatching's) sequence: its flowers, its two bars filled up to
	/// the step's BarProgress, and the glow on the next bar to fill when the list highlights it.
	/// </summary>
	public abstract class SequenceController : CellViewController<SequenceState, SequenceView>
	{
		private const float BarFillTime = 0.3f;

		[Inject]
		public LocalisationService LocalisationService { protected get; set; }

		protected SequenceState Data { get; private set; }

		public override void Update(SequenceState data, int index)
		{
			Data = data;
			InitText();
			SetBars();
			SetHighlight();
		}

		protected virtual void InitText()
		{
			View.FlowerText.text = Data.Flowers.ToString();
		}

		/// <summary>
		/// Plays the step's completion once its bars are full.
		/// </summary>
		public virtual IEnumerator CompleteSequence()
		{
			return Coroutines.Coroutines.Empty();
		}

		/// <summary>
		/// The point the list centres on: the one of the bar being filled, the last one once the
		/// step is complete.
		/// </summary>
		public Transform GetFocusAnchor()
		{
			var points = View.FocusPoints;
			if (points == null || points.Length == 0)
			{
				return View.transform;
			}

			return points[Mathf.Clamp(Data.BarProgress, 0, points.Length - 1)];
		}

		/// <summary>
		/// Fills the bar that BarProgress has just reached; ends with whether the step is complete.
		/// </summary>
		public IEnumerator<bool> AnimateBarProgress()
		{
			SetHighlight();
			return FillBar(GetBar(Data.BarProgress - 1))
				.ContinueWith(() => IsComplete());
		}

		protected bool IsComplete()
		{
			return Data.BarProgress >= LandmarkConstants.BarsPerDot;
		}

		private IEnumerator FillBar(BarView bar)
		{
			if (bar == null)
			{
				yield break;
			}

			var start = bar.Fill.fillAmount;
			for (var time = 0f; time < BarFillTime; time += Time.deltaTime)
			{
				bar.Fill.fillAmount = Mathf.Lerp(start, 1f, time / BarFillTime);
				yield return null;
			}

			bar.Fill.fillAmount = 1f;
		}

		private BarView GetBar(int barIndex)
		{
			switch (barIndex)
			{
				case 0:
					return View.Bar1;
				case 1:
					return View.Bar2;
				default:
					return null;
			}
		}

		private void SetBars()
		{
			View.Bar1.Fill.fillAmount = Data.BarProgress >= 1 ? 1f : 0f;
			View.Bar2.Fill.fillAmount = Data.BarProgress >= 2 ? 1f : 0f;
		}

		/// <summary>
		/// Only the next bar to fill glows, in the colour of what fills it (a renovation or a
		/// video ad).
		/// </summary>
		private void SetHighlight()
		{
			View.Bar1.Glow.gameObject.SetActive(false);
			View.Bar2.Glow.gameObject.SetActive(false);

			var bar = GetBar(Data.BarProgress);
			if (bar == null || Data.Highlight == SequenceHighlightType.None)
			{
				return;
			}

			bar.Glow.color = Data.Highlight == SequenceHighlightType.VideoAd ? bar.GlowVideoAd : bar.GlowRenovate;
			bar.Glow.gameObject.SetActive(true);
		}
	}
}
