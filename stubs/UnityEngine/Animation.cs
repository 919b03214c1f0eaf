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
            var state = new AnimatorState(name, length, loop);
            if (isDefault)
            {
                layers[layer].ForEach(s => s.isDefault = false);
            }
            state.isDefault = isDefault;
            layers[layer].Add(state);
            return state;
        }

        internal AnimatorState DefaultState(int layer)
        {
            List<AnimatorState> states = layers[layer];
            return states.Find(s => s.isDefault) ?? (states.Count > 0 ? states[0] : null);
        }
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
            this.nameHash = Animator.StringToHash(name);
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

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly int m_Hash;
        private readonly float m_NormalizedTime;
        private readonly float m_Length;

        internal AnimatorStateInfo(AnimatorState state, float time)
        {
            m_Name = state.name;
            m_Hash = state.nameHash;
            m_Length = state.length;
            m_NormalizedTime = state.length > 0f ? time / state.length : 1f;
        }

        public int shortNameHash => m_Hash;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;

        // Accepts the state's name or a "Layer.State" path.
        public bool IsName(string name)
        {
            return m_Name != null && name != null && (name == m_Name || name.EndsWith("." + m_Name));
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;

        private RuntimeAnimatorController m_Playing;
        private AnimatorState[] m_States = new AnimatorState[0];
        private float[] m_Times = new float[0];
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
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
            m_Bools[StringToHash(name)] = value;
            if (!value)
            {
                return;
            }
            int layer = FindState(name, out AnimatorState state);
            if (state != null && m_States[layer] != state)
            {
                Enter(layer, state);
            }
        }

        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(StringToHash(name), out bool value) && value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            m_Floats[id] = value;
        }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            SetFloat(StringToHash(name), value, dampTime, deltaTime);
        }

        // Moves the parameter toward value by deltaTime/dampTime of the remaining gap.
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            float t = dampTime > 0f ? Mathf.Clamp01(deltaTime / dampTime) : 1f;
            m_Floats[id] = current + (value - current) * t;
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            return m_Floats.TryGetValue(id, out float value) ? value : 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Prepare();
            if (layerIndex < 0 || layerIndex >= m_States.Length || m_States[layerIndex] == null)
            {
                return default(AnimatorStateInfo);
            }
            return new AnimatorStateInfo(m_States[layerIndex], m_Times[layerIndex]);
        }

        private void Update()
        {
            Prepare();
            float dt = Time.deltaTime;
            for (int layer = 0; layer < m_States.Length; layer++)
            {
                AnimatorState state = m_States[layer];
                if (state == null)
                {
                    continue;
                }
                float from = m_Times[layer];
                float to = from + dt;
                m_Times[layer] = to;
                foreach (var e in state.events.ToArray())
                {
                    bool passed = e.Key >= from && (e.Key < to || (to >= state.length && e.Key <= state.length));
                    if (passed)
                    {
                        Engine.Send(gameObject, e.Value);
                        if (m_States[layer] != state)
                        {
                            break;
                        }
                    }
                }
                if (!ReferenceEquals(m_Playing, m_Controller))
                {
                    return;
                }
                if (m_States[layer] != state || to < state.length)
                {
                    continue;
                }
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
            if (string.IsNullOrEmpty(name))
            {
                return -1;
            }
            for (int layer = 0; layer < m_States.Length; layer++)
            {
                state = m_Controller.layers[layer].Find(s => s.name == name);
                if (state != null)
                {
                    return layer;
                }
            }
            return -1;
        }

        private void Enter(int layer, AnimatorState state)
        {
            AnimatorState old = m_States[layer];
            if (old != null)
            {
                var info = new AnimatorStateInfo(old, m_Times[layer]);
                foreach (StateMachineBehaviour b in old.behaviours.ToArray())
                {
                    b.OnStateExit(this, info, layer);
                }
            }
            m_States[layer] = state;
            m_Times[layer] = 0f;
            if (state != null)
            {
                var info = new AnimatorStateInfo(state, 0f);
                foreach (StateMachineBehaviour b in state.behaviours.ToArray())
                {
                    b.OnStateEnter(this, info, layer);
                }
            }
        }
    }
}
