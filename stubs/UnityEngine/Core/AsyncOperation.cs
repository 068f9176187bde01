// Stands in for the Unity engine's UnityEngine.AsyncOperation: work that finishes on a following frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> onCompleted;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        // Called at once when added after the operation is done, as the engine does.
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else onCompleted += value; }
            remove => onCompleted -= value;
        }

        // For the stand-ins: marks the operation done and calls the completed handlers.
        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            onCompleted?.Invoke(this);
        }
    }
}
