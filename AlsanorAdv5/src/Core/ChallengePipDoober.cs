/*
 * Empty marker subclass; with no resourceName set, its Name is "ChallengePip".
 */
namespace Alsanor.Adv5.Core
{
	public class ChallengePipDoober : DooberViewBase { }
}
