/*
 * Whether a dialogue plays before or after; Before, 0, is the default.
 */
namespace Alsanor.Adv5.Services
{
    public enum DialogueType
    {
        Before,
        After
    }
}
