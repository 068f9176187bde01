/*
 * Marks its GameObject in Awake to survive scene loads.
 */
namespace Alsanor.Adv5.Core
{
    using Alsanor.Adv5.Core;
    using UnityEngine;

    public class DontDestroyOnHardReload : MonoBehaviour
    {
        void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }
    }
}
