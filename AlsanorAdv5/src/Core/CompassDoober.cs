/*
 * Empty marker subclass; with no resourceName set, its Name is "Compass".
 */
namespace Alsanor.Adv5.Core
{
	public class CompassDoober : DooberViewBase { }
}
