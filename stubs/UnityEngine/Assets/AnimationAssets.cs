// Stands in for the Unity engine's animation assets (AnimationClip, RuntimeAnimatorController): blank
// placeholders with a name and a length; no animation is played.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
