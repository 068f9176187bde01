/*
 * Integer helpers for inclusive range checks and for splitting a running chapter number into its
 * volume and its chapter within that volume. Both results are 1-based and use
 * SceneConstants.MaxChaptersPerVolume.
 */
namespace Alsanor.Adv5.Core {
    public static class IntExtension  {
        public static bool IsInBounds(this int value, int minValue, int maxValue) {
            return minValue <= value && value <= maxValue;
        }

        public static int TotalChapterNumberToVolumeRelative(this int totalChapterNumber) {
            int volumeRelativeChapterNumber;
            // A multiple of the per-volume maximum is the last chapter of a volume, not chapter 0.
            // If the maximum were 10, chapter 20 would map to 10 and chapter 21 to 1.
            if(totalChapterNumber % SceneConstants.MaxChaptersPerVolume == 0) {
                volumeRelativeChapterNumber = SceneConstants.MaxChaptersPerVolume;
            } else {
                volumeRelativeChapterNumber = totalChapterNumber % SceneConstants.MaxChaptersPerVolume;
            }
            return volumeRelativeChapterNumber;
        }

        public static int GetVolume(this int totalChapterNumber) {
            // Subtracting 1 first keeps the last chapter in its own volume. With a maximum of 10,
            // chapters 1 to 10 give volume 1 and chapter 11 gives volume 2.
            return (totalChapterNumber - 1)/SceneConstants.MaxChaptersPerVolume + 1;
        }
    }
}
