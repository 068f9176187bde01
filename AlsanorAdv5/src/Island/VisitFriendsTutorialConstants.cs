/*
 * Static tuning values for a visit-friends tutorial: the shrub item id and placements, zoom
 * levels, pan speed, camera start point, and spotlight, speech-bubble and camera offsets.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.UI;
namespace Alsanor.Adv5.Island
{
	public class VisitFriendsTutorialConstants
	{
		/// <summary>
		/// The item id is held as a string, so it has to be compared as text, not as a number.
		/// </summary>
		public static readonly string ShrubIsoItemId = "111";
		public static readonly float ZoomNormalised = 0.25f;
		public static readonly float ZoomNormalisedBoat = 0.3f;
		public static readonly float PanSpeed = 1.5f;

		public static readonly IntVector ShrubFreePlace = new IntVector (56, 52);
		public static readonly IntVector DefaultShrubPosition = new IntVector (40, 51);

		/// <summary>
		/// Fields without readonly, such as this one, can be reassigned by any code at runtime,
		/// while the readonly ones are fixed once the type is initialized.
		/// </summary>
		public static int EmptyTileSortingOrder = 9150;
		/// <summary>
		/// RGBA with red 74/255 (about 0.29), full green and alpha 0.5, so the tile is drawn half
		/// transparent.
		/// </summary>
		public static Color EmptyTileColor = new Color(74f/255, 1f, 0f, 0.5f);

		public static readonly Vector3 JacksIslandCameraStartPosition = new Vector3 (2825f, 1391f, 0f);
		public static readonly float JacksIslandCameraStartZoom = 0.8f;

		public static Vector3 ShrubCameraPositionOffset = new Vector3(-200f, 0f, 0f);
		public static Vector2 ShrubSpotlightSize = new Vector2 (350f, 350f); 
		public static Vector3 ShrubSpeechbubbleOffset = new Vector3 (50f, 100f, 0f);
		public static Vector3 ShrubShopSpeechbubbleOffset = new Vector3 (120f, 150f,0f);

		public static Vector2 BoatSpotlightOffset = new Vector2 (0f, 110f);
		public static Vector2 BoatSpotlightSize = new Vector2 (800f, 800f); 
		public static Vector3 BoatSpeechbubbleOffset = new Vector3 (0f, -300f, 0f);

		public static Vector3 NextFriendSpeecbubbleOffset = new Vector3 (-50f, 100f, 0f);
		public static Vector3 ShrubSpotSpeecbubbleOffset = new Vector3 (-80f, -140f, 0f);
	}

}
