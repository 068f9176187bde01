// Stands in for the Unity engine's UnityEngine.AsyncOperation: work that finishes on a following frame.

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        // For the stand-ins: marks the operation done.
        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
        }
    }
}
