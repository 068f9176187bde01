#if UNITY_EDITOR
using Alsanor.Island;
using UnityEditor;
using UnityEngine;

namespace Alsanor.Adv5.Tools
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class IslandBackgroundSection : MonoBehaviour
    {
        readonly Vector3 gizmoTextVector3 = new Vector3(50, 150, 0);
        GUIStyle style = new GUIStyle();
    }
}
#endif
