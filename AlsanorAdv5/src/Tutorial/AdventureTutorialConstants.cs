/*
 * Fixed values for the adventure tutorial: its scene id, three step delays, a miss-drag limit, a
 * hint-tutorial threshold and the chapter range for the hint tutorial.
 */
namespace Alsanor.Adv5.Tutorial
{
    public class AdventureTutorialConstants
    {
        public const string AdventureTutorialSceneId = "001-06";
        public const double Step1Delay = 1.5;
        public const double Step2Delay = 1.0;
        public const double Step3Delay = 1.0;

        public const int MaxMissDrags = 5;

        public const int HintTutorialThreshold = 60;
        public const int MinChapterToShowHintTutorial = 1;
        public const int MaxChapterToShowHintTutorial = 5;
    }
}
