/*
 * What a landmark sequence highlights: nothing, a renovation or a video ad.
 */
namespace Alsanor.Adv5.Landmark
{
    public enum SequenceHighlightType
    {
        None,
        Renovate,
        VideoAd
    }
}
