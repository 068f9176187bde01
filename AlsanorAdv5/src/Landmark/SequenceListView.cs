/*
 * Scene references for the sequence list: the scroll rect, the dot and level cell views used in
 * the controller mapping, and both forms of the start marker.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Landmark
{
	public class SequenceListView : MonoBehaviour
	{
		public ScrollRect ScrollRect;
		public DotSequenceView DotSequenceView;
		public LevelSequenceView LevelSequenceView;

		[Header("Start Dot")]
		public GameObject StartDot;
		public TextMeshProUGUI StartDotText;

		[Header("Start Level")]
		public GameObject StartLevel;
		public TextMeshProUGUI StartLevelText;
		public Image StartLevelImage;
		public GameObject StartLevelPreloader;
		public Image StartLevelPreloaderProgress;
	}
}
