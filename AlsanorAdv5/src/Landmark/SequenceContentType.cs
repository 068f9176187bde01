/*
 * What a landmark sequence shows: a landmark or a hatching.
 */
namespace Alsanor.Adv5.Landmark
{
    public enum SequenceContentType
    {
        Landmark,
        Hatching
    }
}
