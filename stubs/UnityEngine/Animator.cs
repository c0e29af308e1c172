// A plain stand-in for the Unity engine: an Animator is only a parameter store; a trigger stays set until ResetTrigger.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// A name not yet set becomes a new parameter of that type in this stub, unlike Unity, where
    /// the parameters come from the controller and setting an unknown name only logs a warning.
    /// </summary>
    public enum AnimatorControllerParameterType { Float, Int, Bool, Trigger }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        class Store
        {
            public readonly List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
            public readonly Dictionary<string, float> values = new Dictionary<string, float>();
        }

        // Kept outside the object, so a copy made by Instantiate starts with no parameters.
        static readonly ConditionalWeakTable<Animator, Store> stores = new ConditionalWeakTable<Animator, Store>();
        Store S => stores.GetOrCreateValue(this);

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Lists only the names set so far in this stub, unlike Unity, which lists every parameter
        /// its controller defines.
        /// </summary>
        public AnimatorControllerParameter[] parameters => S.list.ToArray();

        void Set(string name, AnimatorControllerParameterType type, float value)
        {
            AnimatorControllerParameter p = S.list.Find(x => x.name == name);
            if (p == null) S.list.Add(p = new AnimatorControllerParameter { name = name });
            p.type = type;
            S.values[name] = value;
        }

        float Get(string name) => S.values.TryGetValue(name, out float v) ? v : 0f;

        public void SetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 1f); }
        public void ResetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 0f); }
        public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f); }
        /// <summary>Also tells whether a trigger is set.</summary>
        public bool GetBool(string name) => Get(name) != 0f;
        public void SetFloat(string name, float value) { Set(name, AnimatorControllerParameterType.Float, value); }
        public float GetFloat(string name) => Get(name);
        public void SetInteger(string name, int value) { Set(name, AnimatorControllerParameterType.Int, value); }
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
