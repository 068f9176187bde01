// Stands in for the Unity engine's Animator: keeps the parameters and the state the game sets; no animation runs, but a
// "hide" ends with its animation event and another triggered animation raises its numbered events (see Triggered), a
// "fadeout" or "fadein" leaves its UI transparent or shown (see Faded), and the state machine, art that is not at hand,
// leads to the state that the code asks for (see Awaits).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, AnimatorControllerParameter> known = new Dictionary<int, AnimatorControllerParameter>();
        string stateName;
        int stateHash;
        float stateStart, stateStartTime;
        // Whether the state machine has gone on to a state that the code has not named yet: so at first (the controller's
        // default state) and after each parameter the code sets, until the code asks for a state by name (AnimatorStateInfo.IsName).
        bool awaits = true;

        // The controller's default state begins when the animator is made.
        public Animator() { stateStartTime = Time.time; }

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool isInitialized => gameObject != null && gameObject.activeInHierarchy;

        // A stable hash per name (FNV-1a), the same in every run.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        // No controller asset is at hand: the parameters are those the game has set, by name where it gave one.
        public AnimatorControllerParameter[] parameters => new List<AnimatorControllerParameter>(known.Values).ToArray();

        int Param(string name, AnimatorControllerParameterType type) { int id = StringToHash(name); Param(id, type).name = name; return id; }
        AnimatorControllerParameter Param(int id, AnimatorControllerParameterType type)
        {
            if (!known.TryGetValue(id, out var p)) known[id] = p = new AnimatorControllerParameter { nameHash = id, type = type };
            return p;
        }

        public void SetTrigger(string name) => SetTrigger(Param(name, AnimatorControllerParameterType.Trigger));
        public void SetTrigger(int id) { Param(id, AnimatorControllerParameterType.Trigger); bools[id] = true; awaits = true; Triggered(id); Faded(id); }

        static readonly int HideTrigger = StringToHash("hide");
        static readonly int FadeOutTrigger = StringToHash("fadeout");
        static readonly int FadeInTrigger = StringToHash("fadein");

        // The art's fade clips animate the alpha of the UI the animator animates: its own object, or, where that is a blank
        // holder of nothing but the animator (a scene built without the art), the object that holds it.
        void Faded(int id)
        {
            if (id != FadeOutTrigger && id != FadeInTrigger) return;
            var faded = transform.childCount == 0 && GetComponents<Component>().Length <= 2 && transform.parent != null ? transform.parent.gameObject : gameObject;
            var group = faded.GetComponent<CanvasGroup>() ?? faded.AddComponent<CanvasGroup>();
            group.alpha = id == FadeOutTrigger ? 0f : 1f;
        }

        // The art's clips and their events aren't at hand; the stand-in raises the ones the code awaits, once the animation
        // has run (a frame later), on the behaviours of the animator's object, as the engine calls them: the "hide" animation
        // ends with the animation event "Action" (the full-screen reward waits for it to close); another triggered animation
        // marks its steps in order with the numbered events "IndexedAction" 0 and 1 (the time attack's item names wait for
        // the swap's step 1 to change, a sale card for its purchase).
        void Triggered(int id)
        {
            var frame = Time.frameCount;
            Engine.pending.Add(() =>
            {
                if (Time.frameCount == frame) return false;
                if (this == null || !isActiveAndEnabled) return true;
                foreach (var behaviour in GetComponents<MonoBehaviour>())
                {
                    if (id == HideTrigger) Raise(behaviour, "Action", Type.EmptyTypes);
                    else for (var step = 0; step < 2; step++) Raise(behaviour, "IndexedAction", new[] { typeof(int) }, step);
                }
                return true;
            });
        }

        static void Raise(MonoBehaviour behaviour, string name, Type[] types, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
            try { method?.Invoke(behaviour, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        public void ResetTrigger(int id) { Param(id, AnimatorControllerParameterType.Trigger); bools[id] = false; }
        public void SetBool(int id, bool value) { Param(id, AnimatorControllerParameterType.Bool); bools[id] = value; awaits = true; }
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public void SetInteger(int id, int value) { Param(id, AnimatorControllerParameterType.Int); ints[id] = value; awaits = true; }
        public int GetInteger(int id) => ints.TryGetValue(id, out var v) ? v : 0;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
            this.stateName = stateName;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            stateName = null;
            awaits = false;
            stateHash = stateNameHash;
            stateStart = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            stateStartTime = Time.time;
        }

        // No clips play, so a state has no length: it counts as finished once a frame has passed since it began.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float t = Time.time > stateStartTime ? Mathf.Max(stateStart, 1f) : stateStart;
            int full = stateName != null ? StringToHash("Base Layer." + stateName) : stateHash;
            return new AnimatorStateInfo(stateHash, full, t, 0f, speed, this);
        }

        // The state that the code asks for is the one the state machine went on to, entered now: it has run once a frame has
        // passed (the volume's out state after its hide trigger, the aviary egg's start state).
        internal bool Awaits(string name)
        {
            if (!awaits) return false;
            Play(name);
            return true;
        }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; } = "";
        public int nameHash { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        readonly int shortHash, fullHash;
        readonly Animator animator;

        internal AnimatorStateInfo(int shortHash, int fullHash, float normalizedTime, float length, float speed, Animator animator = null)
        {
            this.shortHash = shortHash; this.fullHash = fullHash; this.animator = animator;
            this.normalizedTime = normalizedTime; this.length = length; this.speed = speed;
        }

        public float normalizedTime { get; }
        public float length { get; }
        public float speed { get; }
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == shortHash || h == fullHash || animator != null && animator.Awaits(name); }
    }
}
