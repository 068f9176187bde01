/*
 * Holds the scene references that the avatar view extension methods and controller update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class PlayerProfileAvatarView : MonoBehaviour
	{
		public Sprite DefaultImage;
		public Mask Mask;
		public Image AvatarImage;
		public Image FacebookImage;
		public Button Button;
		public GameObject Spinner;
	}
}
