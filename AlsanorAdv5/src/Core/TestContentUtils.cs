using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Test mode plays one scene from the content shipped with the build instead of downloading
    /// it, for checking a scene before it is published. A developer turns it on by saving the
    /// scene's id under TestSceneKey.
    /// </summary>
    public static class TestContentUtils
    {
        public const string TestSceneKey = "dev.test.scene";

        /// <summary>
        /// The scene started when no test scene is set: the first scene of the first chapter.
        /// </summary>
        public const string DefaultTestSceneId = "001-01";

        public static bool IsInTestMode()
        {
            return !string.IsNullOrEmpty(PlayerPrefs.GetString(TestSceneKey));
        }

        /// <summary>
        /// An id such as "001-01", whose first three characters are its chapter.
        /// </summary>
        public static string TestSceneId()
        {
            string sceneId = PlayerPrefs.GetString(TestSceneKey);
            return string.IsNullOrEmpty(sceneId) ? DefaultTestSceneId : sceneId;
        }
    }
}
