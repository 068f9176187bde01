/*
 * Empty marker subclass; with no resourceName set, its Name is "EventToken".
 */
namespace Alsanor.Adv5.Core
{
	public class EventTokenDoober : DooberViewBase { }
}
