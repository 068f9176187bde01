/*
 * Groups the seasonal tutorial's step numbers, its item ids, and the offsets and sizes used to
 * place its highlights and buttons.
 */
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
	public static class SeasonalTutorialConstants
	{
		/// <summary>
		/// Steps are numbered in tens from None at 0 to TutorialFinished at 100, so their numeric
		/// order matches the listed order and leaves gaps between neighbours.
		/// </summary>
		public enum TutorialStep
		{
			None = 0,
			ShowcaseGazeboPopup = 10,
			StartCollecting = 20,
			CollectionPointAck = 30,
			EarnMorePointsAck = 40,
			UniqueCentrepieceAck = 50,
			BeagleTapShow = 60,
			ClaimDiamondGift = 70,
			BeagleTapPurchase = 80,
			BeaglePlaceIso = 90,
			TutorialFinished = 100
		}

		/// <summary>
		/// Both ids are kept as strings rather than numbers.
		/// </summary>
		public const string TutorialItemId = "608";
		public const string ReferenceIsoItemId = "1";

		/// <summary>
		/// Every offset below has a z of 0; the sizes that follow are 2D.
		/// </summary>
		public static readonly Vector3 ShowButtonOffset = new Vector3(0f, 70f, 0f);
		public static readonly Vector3 SeasonalTokenOffset = new Vector3(10f, 75f, 0f);
		public static readonly Vector3 SeasonalRequirementsOffset = new Vector3(0f, -75f, 0f);
		public static readonly Vector3 SeasonalPrizeOffset = new Vector3(0f, -215f, 0f);
		public static readonly Vector3 SeasonalCardButtonOffset = new Vector3(120f, 55f, 0f);
		public static readonly Vector3 SeasonalButtonOffset = new Vector3(0f, 100f, 0f);

		public static readonly Vector2 SeasonalIconSize = new Vector2(300f, 250f);
		public static readonly Vector2 SeasonalProgressBarSize = new Vector2(2000f, 500);
		public static readonly Vector2 SeasonalPrizeSize = new Vector2(800f, 800);
		public static readonly Vector2 SeasonalCardSize = new Vector2(800f, 800);
		public static readonly Vector2 ShopCardSize = new Vector2(1000f, 1500);
	}
}
