// Stand-in for the Unity engine's animation types, written from the game's callers (no engine source).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Kept per instance outside the object, so a clone made by Instantiate starts with no parameters, as in the engine.
        static readonly ConditionalWeakTable<Animator, Dictionary<string, float>> store = new ConditionalWeakTable<Animator, Dictionary<string, float>>();
        Dictionary<string, float> P => store.GetOrCreateValue(this);
        float Get(string name) => P.TryGetValue(name, out var v) ? v : 0f;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public string currentState { get; private set; }

        public void SetBool(string name, bool value) => P[name] = value ? 1f : 0f;
        public bool GetBool(string name) => Get(name) != 0f;
        public void SetFloat(string name, float value) => P[name] = value;
        public float GetFloat(string name) => Get(name);
        /// <summary>
        /// Stays set until ResetTrigger, whereas Unity clears a trigger once a transition consumes
        /// it.
        /// </summary>
        public void SetTrigger(string name) => P[name] = 1f;
        public void ResetTrigger(string name) => P[name] = 0f;
        /// <summary>
        /// Records the name only, ignoring transitionDuration; Unity blends into that state over
        /// that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => currentState = stateName;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime, length;
        public AnimatorStateInfo(float normalizedTime, float length) { this.normalizedTime = normalizedTime; this.length = length; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
