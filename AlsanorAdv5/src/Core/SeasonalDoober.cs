/*
 * Empty marker subclass; with no resourceName set, its Name is "Seasonal".
 */
namespace Alsanor.Adv5.Core
{
	public class SeasonalDoober : DooberViewBase { }
}
