/*
 * Level cell view that adds an icon image, a preloader with progress fill, a checkmark and a
 * canvas group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark
{
	public class LevelSequenceView : SequenceView
	{
		public Transform LevelContainer;
		public Image Image;
		public GameObject Preloader;
		public Image PreloaderProgress;
		public GameObject Checkmark;
		public GameObject FlowerContainer;

		public CanvasGroup CanvasGroup;
	}
}
