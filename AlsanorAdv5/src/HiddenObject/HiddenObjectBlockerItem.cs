using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// A scene object that lies over other items and takes the taps on them; never asked for.
	/// </summary>
	public class HiddenObjectBlockerItem : SceneItem
	{
	}
}
