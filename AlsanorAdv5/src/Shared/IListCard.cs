/*
 * List card that exposes its CanvasGroup and a HorizontalCellViewScaler.
 */
using UnityEngine;
using Alsanor.Adv5.Core;


namespace Alsanor.Adv5.Shared
{
	public interface IListCard
	{
		CanvasGroup CanvasGroup			{ get; }
		HorizontalCellViewScaler Scaler	{ get; }
	}
}
