using PathologicalGames;

namespace Alsanor.Adv5.Tutorial
{
    public class HiddenObjectTutorialConstants
    {
        // Scene Ids where the tutorial triggers
        public const string PinchToZoomTutorialScene = "001-04";
        /// <summary>
        /// These are compared as exact strings against scene Ids.
        /// </summary>
        public const string HintTutorialScene = "001-05";

        // How many clues must be left in the scene to trigger the tutorial
        public const int MinumCluesRequired = 1;
    }
}
