/*
 * Wraps a RectTransform given at construction and exposes it read-only through the ICellContainer
 * interface.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	public class BasicCellContainer : ICellContainer
	{
		private readonly RectTransform rectTransform;

		public BasicCellContainer(RectTransform rectTransform) {
			this.rectTransform = rectTransform;
		}

		public RectTransform RectTransform {
			get {
				return rectTransform;
			}
		}
	}
}
