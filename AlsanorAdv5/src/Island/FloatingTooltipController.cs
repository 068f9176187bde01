using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Action tooltip that floats a localized hint above a world position; the hint completes when
	/// its animation ends.
	/// </summary>
	public abstract class FloatingTooltipController : TooltipActionController
	{
		[Inject]
		public GridMap GridMap { get; set; }

		/// <summary>
		/// True from a display until its animation completes, so a hint is not started twice.
		/// </summary>
		protected bool isCoolingDown;

		public IsoItemState IsoItem { get; private set; }
		public FloatingTooltipView View { get; private set; }

		protected abstract string LocalizedText { get; }

		protected abstract Vector3 WorldPosition { get; }

		public void Init(IsoItemState isoItem, FloatingTooltipView view) {
			IsoItem = isoItem;
			View = view;
			view.gameObject.SetActive(false);
		}

		public override bool DoesRespond() {
			return IsoItem != null && View != null;
		}

		public override void Display() {
			isCoolingDown = true;
			View.FloatingTooltipTextView.Text.text = LocalizedText;
			View.gameObject.SetActive(true);
			View.FloatingTooltipTextView.AnimationEventDispatcher.OnAction -= Complete;
			View.FloatingTooltipTextView.AnimationEventDispatcher.OnAction += Complete;
		}

		public override void Hide() {
			isCoolingDown = false;
			View.gameObject.SetActive(false);
		}

		public override void UpdatePosition(Canvas canvas) {
			View.transform.position = WorldPosition;
		}
	}
}
