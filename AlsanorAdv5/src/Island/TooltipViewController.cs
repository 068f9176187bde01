using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Base of the tooltips bound to an item's view: a subclass says when it responds, fills the
	/// view when shown and gives the alignment and offset it is anchored by.
	/// </summary>
	public abstract class TooltipViewController
	{
		protected IsoItemState isoItem;
		protected IslandTooltipView view;

		public IsoItemState IsoItem => isoItem;
		public IslandTooltipView View => view;

		public void Init(IsoItemState isoItem, IslandTooltipView view) {
			this.isoItem = isoItem;
			this.view = view;
			Init();
		}

		protected virtual void Init() {
		}

		public abstract bool DoesRespond();

		public void Display() {
			view.gameObject.SetActive(true);
			Display(view);
		}

		protected virtual void Display(IslandTooltipView view) {
		}

		public void Hide() {
			if (view != null) {
				view.gameObject.SetActive(false);
			}
		}

		public abstract Alignment GetAlignment();

		public abstract Vector2 Offset();
	}
}
