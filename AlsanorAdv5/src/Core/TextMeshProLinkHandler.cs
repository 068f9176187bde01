using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Core
{
	/// <summary>
	/// Handles a possible click on a clickable link in a TextMeshProUGUI label.
	/// </summary>
	[RequireComponent(typeof(TMP_Text))]
	public class TextMeshProLinkHandler : MonoBehaviour, IPointerClickHandler
	{
		private TMP_Text label;

		private void Start ()
		{
			label = GetComponent<TMP_Text> ();
		}

		public void OnPointerClick (PointerEventData eventData)
		{
			// Uses the mouse position rather than the event position, with a null camera, which
			// fits a screen-space overlay canvas.
			int linkIndex = TMP_TextUtilities.FindIntersectingLink (label, Input.mousePosition, null);

			if (linkIndex != -1) //was a link clicked? 
			{ 
				TMP_LinkInfo linkInfo = label.textInfo.linkInfo [linkIndex];

				Debug.Log ("link id: " + linkInfo.GetLinkID ());

				// The link ID itself is passed on as the address to open.
				UrlUtil.OpenWindow(linkInfo.GetLinkID());
			}
		}
	}
}
