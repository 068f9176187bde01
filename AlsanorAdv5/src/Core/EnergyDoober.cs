/*
 * Empty marker subclass; with no resourceName set, its Name is "Energy".
 */
namespace Alsanor.Adv5.Core
{
	public class EnergyDoober : DooberViewBase { }
}
