/*
 * Scene references for one tip-shop card cell; the canvas group and scaler are serialized
 * privately and exposed read-only.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Cafe
{
	public class TipShopCard : MonoBehaviour, ICellView, IListCard
	{
		[SerializeField]
		private CanvasGroup canvasGroup;
		[SerializeField]
		private HorizontalCellViewScaler scaler;
		
		public TextMeshProUGUI Title;
		public TextMeshProUGUI OwnedText;
		public SimpleButton Button;
		public Animator Animator;
		public AnimationEventDispatcher AnimationEventDispatcher;
		public Canvas ParentCanvas;
		
		public CanvasGroup CanvasGroup => canvasGroup;
		public HorizontalCellViewScaler Scaler => scaler;
	}
}
