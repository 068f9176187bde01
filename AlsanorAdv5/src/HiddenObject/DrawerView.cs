/*
 * Extends the resource HUD view with an animator, gift image and drawer container.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.HiddenObject
{
	public class DrawerView : ResourceHudView
	{
		public Animator Animator;
		public Image GiftImage;
		public GameObject DrawerContainer;
	}
}
