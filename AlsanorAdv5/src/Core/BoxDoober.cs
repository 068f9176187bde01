/*
 * Empty marker subclass; with no resourceName set, its Name is "Box".
 */
namespace Alsanor.Adv5.Core
{
	public class BoxDoober : DooberViewBase { }
}
