// Stand-in for the Unity engine: Animator, its controller of named states per layer, state info and state machine behaviours. Unity itself is not available here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<List<AnimatorState>> layers = new List<List<AnimatorState>>();

        // A state that loops restarts when it ends; any other returns to its layer's default state.
        public AnimatorState AddState(int layer, string name, float length, bool isDefault = false, bool loop = false) // stand-in's own
        {
            while (layers.Count <= layer)
            {
                layers.Add(new List<AnimatorState>());
            }
            if (isDefault)
            {
                layers[layer].ForEach(s => s.isDefault = false);
            }
            var state = new AnimatorState(name, length, loop) { isDefault = isDefault };
            layers[layer].Add(state);
            return state;
        }

        internal AnimatorState DefaultState(int layer) => layers[layer].Find(s => s.isDefault) ?? (layers[layer].Count > 0 ? layers[layer][0] : null);
    }

    public class AnimatorState // stand-in's own
    {
        internal readonly string name;
        internal readonly int nameHash;
        internal readonly float length;
        internal readonly bool loop;
        internal bool isDefault;
        internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
        internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        internal AnimatorState(string name, float length, bool loop)
        {
            this.name = name;
            nameHash = Animator.StringToHash(name);
            this.length = length;
            this.loop = loop;
        }

        // At `time` seconds into the state, the method is called on the animator's object.
        public AnimatorState AddEvent(float time, string method) // stand-in's own
        {
            events.Add(new KeyValuePair<float, string>(time, method));
            return this;
        }

        public AnimatorState AddBehaviour(StateMachineBehaviour behaviour) // stand-in's own
        {
            behaviours.Add(behaviour);
            return this;
        }
    }

    /// <summary>
    /// This stub offers only shortNameHash and IsName; Unity's struct also reports normalizedTime,
    /// length and other fields.
    /// </summary>
    public struct AnimatorStateInfo
    {
        private readonly string m_Name;

        internal AnimatorStateInfo(AnimatorState state)
        {
            m_Name = state.name;
            shortNameHash = state.nameHash;
        }

        public int shortNameHash { get; }

        // Accepts the state's name or a "Layer.State" path.
        public bool IsName(string name) => m_Name != null && name != null && (name == m_Name || name.EndsWith("." + m_Name));
    }

    /// <summary>
    /// Only enter and exit are called here; Unity also calls OnStateUpdate and other callbacks.
    /// </summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;

        private RuntimeAnimatorController m_Playing;
        private AnimatorState[] m_States = new AnimatorState[0];
        private float[] m_Times = new float[0];
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                m_Controller = value;
                m_Playing = null;
            }
        }

        // FNV-1a over the characters: the same name always gives the same hash.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? "")
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        // Enters the state of that name (restarting it if it is playing); unknown names are ignored.
        public void SetTrigger(string name)
        {
            // No trigger parameter is stored: the state with that name is entered at once. In
            // Unity a trigger only feeds the controller's transitions.
            int layer = FindState(name, out AnimatorState state);
            if (state != null)
            {
                Enter(layer, state);
            }
        }

        // true enters the state of that name unless it is playing. When the state ends it returns to the
        // default state (its exit lets scripts react); the next SetBool(name, true) enters it again.
        public void SetBool(string name, bool value)
        {
            // false is ignored and no bool parameter is kept. In Unity, SetBool sets a parameter
            // that transitions read, and false is stored like true.
            if (value && FindState(name, out AnimatorState state) is int layer && layer >= 0 && m_States[layer] != state)
            {
                Enter(layer, state);
            }
        }

        public void SetFloat(string name, float value) => m_Floats[StringToHash(name)] = value;

        public float GetFloat(string name) => m_Floats.TryGetValue(StringToHash(name), out float value) ? value : 0f;

        // Moves the parameter toward value by deltaTime/dampTime of the remaining gap.
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            m_Floats.TryGetValue(id, out float current);
            float t = dampTime > 0f ? Mathf.Clamp01(deltaTime / dampTime) : 1f;
            m_Floats[id] = current + (value - current) * t;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Prepare();
            return layerIndex < 0 || layerIndex >= m_States.Length || m_States[layerIndex] == null ? default : new AnimatorStateInfo(m_States[layerIndex]);
        }

        private void Update()
        {
            Prepare();
            float dt = Time.deltaTime;
            for (int layer = 0; layer < m_States.Length; layer++)
            {
                AnimatorState state = m_States[layer];
                if (state == null) continue;
                float from = m_Times[layer];
                float to = from + dt;
                m_Times[layer] = to;
                foreach (var e in state.events.ToArray())
                {
                    if (e.Key >= from && (e.Key < to || (to >= state.length && e.Key <= state.length)))
                    {
                        Engine.Send(gameObject, e.Value);
                        if (m_States[layer] != state) break;
                    }
                }
                if (!ReferenceEquals(m_Playing, m_Controller)) return;
                if (m_States[layer] != state || to < state.length) continue;
                AnimatorState fallback = m_Controller.DefaultState(layer);
                if (state.loop || state == fallback)
                {
                    m_Times[layer] = 0f;
                }
                else
                {
                    Enter(layer, fallback);
                }
            }
        }

        // Puts every layer in its default state when the controller is new to this animator.
        private void Prepare()
        {
            if (ReferenceEquals(m_Playing, m_Controller) && (m_Controller == null || m_States.Length == m_Controller.layers.Count))
            {
                return;
            }
            m_Playing = m_Controller;
            int count = m_Controller == null ? 0 : m_Controller.layers.Count;
            m_States = new AnimatorState[count];
            m_Times = new float[count];
            for (int layer = 0; layer < count; layer++)
            {
                Enter(layer, m_Controller.DefaultState(layer));
            }
        }

        private int FindState(string name, out AnimatorState state)
        {
            Prepare();
            state = null;
            for (int layer = 0; !string.IsNullOrEmpty(name) && layer < m_States.Length; layer++)
            {
                state = m_Controller.layers[layer].Find(s => s.name == name);
                if (state != null) return layer;
            }
            return -1;
        }

        private void Enter(int layer, AnimatorState state)
        {
            AnimatorState old = m_States[layer];
            if (old != null)
            {
                var info = new AnimatorStateInfo(old);
                foreach (StateMachineBehaviour b in old.behaviours.ToArray())
                {
                    b.OnStateExit(this, info, layer);
                }
            }
            m_States[layer] = state;
            m_Times[layer] = 0f;
            if (state != null)
            {
                var info = new AnimatorStateInfo(state);
                foreach (StateMachineBehaviour b in state.behaviours.ToArray())
                {
                    b.OnStateEnter(this, info, layer);
                }
            }
        }
    }
}
