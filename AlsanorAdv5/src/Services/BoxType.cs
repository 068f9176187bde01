/*
 * The two box kinds; StarBox is 0, so it is the default value.
 */
namespace Alsanor.Adv5.Services
{
    public enum BoxType
    {
        StarBox,
        MasteryBox
    }
}
