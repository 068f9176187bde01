/*
 * Empty marker subclass; with no resourceName set, its Name is "Coin".
 */
namespace Alsanor.Adv5.Core
{
	public class CoinDoober : DooberViewBase { }
}
