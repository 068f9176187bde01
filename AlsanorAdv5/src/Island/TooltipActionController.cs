using System;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Base of the tooltips shown for a moment when an item is tapped; OnComplete fires when one
	/// display has run its course.
	/// </summary>
	public abstract class TooltipActionController
	{
		public event Action OnComplete;

		public abstract bool DoesRespond();

		public abstract void Display();

		public abstract void Hide();

		public abstract void UpdatePosition(Canvas canvas);

		protected void Complete() {
			OnComplete?.Invoke();
		}
	}
}
