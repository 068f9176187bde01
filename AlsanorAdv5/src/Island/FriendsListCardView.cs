/*
 * Card data for a friends list wraps a possibly absent social user in an OptionalResult, and the
 * base card view exposes its serialized CanvasGroup.
 */
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class FriendsListCardState
	{
		public readonly OptionalResult<ISocialUser> SocialUser;

		public FriendsListCardState(ISocialUser socialUser)
		{
			SocialUser = OptionalResult.Create(socialUser);
		}
	}

	public class FriendsListCardView :	MonoBehaviour,
										IListCard,
										ICellView

	{
		[SerializeField] protected CanvasGroup canvasGroup;

		public virtual CanvasGroup CanvasGroup => canvasGroup;

		/// <summary>
		/// Returns null, so this view supplies no horizontal scaler.
		/// </summary>
		public virtual HorizontalCellViewScaler Scaler => null;
	}
}
