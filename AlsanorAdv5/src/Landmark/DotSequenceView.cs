/*
 * Dot cell view that adds only a checkmark to the shared base.
 */
using UnityEngine;

namespace Alsanor.Adv5.Landmark
{
	public class DotSequenceView : SequenceView
	{
		public GameObject Checkmark;
	}
}
