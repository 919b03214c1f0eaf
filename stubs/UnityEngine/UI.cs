// Stand-in for the Unity engine: RectTransform and the uGUI components (Graphic, Text, Image, Selectable, Button, Toggle, Scrollbar). Unity itself is not available here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The position of a UI object is in screen pixels, as under a Screen Space Overlay canvas.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        // Its listeners are wired as in the inspector: kept by Instantiate, their targets pointed at the copy.
        [Serializable]
        public class ButtonClickedEvent
        {
            [Serializable]
            public class PersistentCall // stand-in's own
            {
                public Object target;
                public string methodName;
            }

            [SerializeField]
            private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

            // The host's way of wiring a button as a designer would, e.g. AddPersistentListener(panel.OnClickCraft).
            public void AddPersistentListener(Action call) // stand-in's own
            {
                if (!(call.Target is Object target) || call.Method.GetParameters().Length != 0)
                {
                    throw new ArgumentException("A persistent listener must be a method without parameters of a UnityEngine.Object.");
                }
                (m_PersistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { target = target, methodName = call.Method.Name });
            }

            public void Invoke()
            {
                foreach (PersistentCall pc in m_PersistentCalls?.ToArray() ?? new PersistentCall[0])
                {
                    MethodInfo method = pc.target == null ? null : pc.target.GetType().GetMethod(pc.methodName,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        ((Action)Delegate.CreateDelegate(typeof(Action), pc.target, method))();
                    }
                }
            }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Scrollbar : Selectable
    {
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private float m_Size = 0.2f;

        public float value { set => m_Value = Mathf.Clamp01(value); }

        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
    }
}
