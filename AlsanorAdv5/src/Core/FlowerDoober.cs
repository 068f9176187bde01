/*
 * Empty marker subclass; with no resourceName set, its Name is "Flower".
 */
namespace Alsanor.Adv5.Core
{
	public class FlowerDoober : DooberViewBase { }
}
