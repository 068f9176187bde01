using UnityEngine;

namespace Alsanor.Adv5.Mailbox
{
	/// <summary>
	/// A controller of one item of an animated scroll list; the binder spawns the view that the
	/// controller's type maps to and hands it over here.
	/// </summary>
	public interface IScrollableController
	{
		void Bind(MonoBehaviour view);
	}
}
