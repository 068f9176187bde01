/*
 * Empty marker subclass; with no resourceName set, its Name is "Diamond".
 */
namespace Alsanor.Adv5.Core
{
    public class DiamondDoober : DooberViewBase { }
}
