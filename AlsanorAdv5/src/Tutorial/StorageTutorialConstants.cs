using UnityEngine;

namespace Alsanor.Adv5.Tutorial {
	/// <summary>
	/// SemiTransparentSlot is a maximum slot alpha (0 to 1). Offsets are added to canvas
	/// world-space positions, and sizes are passed to the spotlight.
	/// </summary>
	public static class StorageTutorialConstants {
		public const string TutorialItemId = "485";

		public const float ZoomNormalized = .25f;
		public const float PanSpeed = 1.5f;
		
		public const float SemiTransparentSlot = .33f;

		public static Vector3 CargoShipSpeechBubbleOffset = new Vector3(-186.3f, 106.4f, 0f);
		public static Vector3 StorageFirstCellOffset = new Vector3(150f, -150f, 0f);
		public static Vector3 StorageCloseButtonOffset = new Vector3(80f, -80f, 0f);
		
		public static Vector2 SpotlightSizeCargoShip = new Vector2(1200, 1200);
		public static Vector2 SpotlightSizeStorageSlot = new Vector2(450, 450);
		public static Vector2 SpotlightSizeItemToStore = new Vector2(250, 250);
		public static Vector2 SpotlightSizeCloseButton = new Vector2(200, 200);

		// Where StorageTutorialController awaits a tap, in the overlay's canvas space: the spotlight
		// of the ship or the item, which the camera has just centred (CenterAt before each).
		public static Rect CargoShipOverlayRect = new Rect(-600, -600, 1200, 1200);
		public static Rect ItemToStoreOverlayRect = new Rect(-125, -125, 250, 250);
	}
}
