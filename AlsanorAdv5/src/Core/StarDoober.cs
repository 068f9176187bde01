/*
 * Empty marker subclass; with no resourceName set, its Name is "Star".
 */
namespace Alsanor.Adv5.Core
{
	public class StarDoober : DooberViewBase { }
}
