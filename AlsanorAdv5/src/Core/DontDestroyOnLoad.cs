/*
 * Marks its GameObject in Awake to survive scene loads, except when DeviceUtils reports
 * single-scene editor play mode, which it currently never does.
 */
namespace Alsanor.Adv5.Core
{
    using Alsanor.Adv5.Core;
    using UnityEngine;

    public class DontDestroyOnLoad : MonoBehaviour
    {
        void Awake()
        {
            if (DeviceUtils.IsInSingleSceneEditorPlayMode())
            {
                return;
            }

            GameObject.DontDestroyOnLoad(gameObject);
        }
    }
}
