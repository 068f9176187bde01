/*
 * Drives one dot cell of the landmark sequence list. Each data update toggles between the
 * checkmark and the flower text based on bar progress, and the title is a localised key built from
 * the cell's Id and Index. When the sequence completes, it reveals the checkmark and returns a
 * coroutine that flies the cell's flowers from the checkmark's screen position.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Landmark
{
	public class DotSequenceController : SequenceController
	{
		[Inject] public InjectionService InjectionService { private get; set; }

		private DotSequenceView View
		{
			get { return base.View as DotSequenceView; }
		}

		public override void Update(SequenceState data, int index)
		{
			base.Update(data, index);
			SetDotProgress();
		}

		public override IEnumerator CompleteSequence()
		{
			View.Checkmark.SetActive(true);
			View.FlowerText.gameObject.SetActive(false);

			var config = CreateDooberConfig();
			return InjectionService
				.Inject(new ResourceDooberFlyCommand(config.Resource.Type, config))
				.Execute();
		}

		protected override void InitText()
		{
			InitCustomText();
			base.InitText();
		}

		protected virtual void InitCustomText()
		{
			View.Title.text = LocalisationService.GetText(string.Format(LandmarkConstants.DotText, Data.Id, Data.Index));
		}

		private void SetDotProgress()
		{
			// With BarsPerDot at 2, a BarProgress of 2 or more shows the checkmark, and a
			// BarProgress of 1 keeps the flower text visible.
			var doneProgressing = Data.BarProgress >= LandmarkConstants.BarsPerDot;
			View.Checkmark.gameObject.SetActive(doneProgressing);
			View.FlowerText.gameObject.SetActive(!doneProgressing);
		}

		private DooberFlyConfig CreateDooberConfig()
		{
			// The screen position is taken through the parent canvas's world camera, so this view
			// must sit under a canvas that has one.
			var canvas = View.GetComponentInParent<Canvas>();
			return new DooberFlyConfig
			{
				Direction = DooberFlyDirection.ToResource,
				Resource = new DooberResource {Type = ResourceType.Flower, Amount = Data.Flowers},
				ScreenPos = canvas.worldCamera.WorldToScreenPoint(View.Checkmark.transform.position),
				SortingOrder = canvas.sortingOrder,
				ShowFlourish = true,
				BlockInput = false
			};
		}
	}
}
