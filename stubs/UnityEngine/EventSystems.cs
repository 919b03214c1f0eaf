// Stand-in for the Unity engine: pointer events (EventTrigger, PointerEventData) and their dispatch for clicks and drags. Unity itself is not available here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrop(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }

    // What Unity's EventSystem does for a player's pointer, on named objects instead of a raycast.
    public static class EventSystem // stand-in's own
    {
        private const int dragSteps = 5;

        private static bool IsClickHandler(Behaviour c)
        {
            return c is Button || c is Toggle || c is EventTrigger;
        }

        // Returns whether anything took the click. Clicks go, as in Unity, to the nearest object (go or an ancestor) with a click handler.
        public static bool Click(GameObject go) // stand-in's own
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            GameObject handler = FindHandler(go, IsClickHandler);
            if (handler == null)
            {
                return false;
            }
            Vector3 p = handler.transform.position;
            Input.mousePosition = new Vector3(p.x, p.y, 0f);
            var data = new PointerEventData { position = Input.mousePosition, button = PointerEventData.InputButton.Left };
            bool handled = false;
            foreach (Behaviour c in Handlers(handler, IsClickHandler))
            {
                if (!c.isActiveAndEnabled)
                {
                    continue;
                }
                if (c is Button button)
                {
                    if (button.interactable)
                    {
                        handled = true;
                        button.onClick.Invoke();
                    }
                }
                else if (c is Toggle toggle)
                {
                    if (toggle.interactable)
                    {
                        handled = true;
                        toggle.isOn = !toggle.isOn;
                    }
                }
                else
                {
                    handled = true;
                    ((EventTrigger)c).OnPointerClick(data);
                }
            }
            return handled;
        }

        public static bool Drag(GameObject source, GameObject target) // stand-in's own
        {
            if (target == null)
            {
                return false;
            }
            return DoDrag(source, target.transform.position, target);
        }

        public static bool Drag(GameObject source, Vector2 point) // stand-in's own
        {
            return DoDrag(source, point, null);
        }

        private static bool DoDrag(GameObject source, Vector3 end, GameObject target)
        {
            if (source == null || !source.activeInHierarchy)
            {
                return false;
            }
            GameObject handler = FindHandler(source, c => c is EventTrigger);
            if (handler == null)
            {
                return false;
            }
            Vector3 start = source.transform.position;
            start.z = 0f;
            end.z = 0f;
            Input.mousePosition = start;
            var data = new PointerEventData
            {
                position = start,
                button = PointerEventData.InputButton.Left,
                pointerDrag = handler
            };

            Send(handler, t => t.OnBeginDrag(data));
            for (int i = 1; i <= dragSteps; i++)
            {
                Input.mousePosition = Vector3.Lerp(start, end, (float)i / dragSteps);
                data.position = Input.mousePosition;
                Send(handler, t => t.OnDrag(data));
            }

            if (target != null && target.activeInHierarchy)
            {
                GameObject dropHandler = FindHandler(target, c => c is EventTrigger);
                if (dropHandler != null)
                {
                    Send(dropHandler, t => t.OnDrop(data));
                }
            }
            Send(handler, t => t.OnEndDrag(data));
            return true;
        }

        // The nearest object from go up to the root with an active, enabled component that handles the event.
        private static GameObject FindHandler(GameObject go, System.Func<Behaviour, bool> handles)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (Handlers(t.gameObject, handles).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static List<Behaviour> Handlers(GameObject go, System.Func<Behaviour, bool> handles)
        {
            return go.GetComponents<Behaviour>().Where(c => c != null && c.isActiveAndEnabled && handles(c)).ToList();
        }

        private static void Send(GameObject go, System.Action<EventTrigger> call)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Behaviour c in Handlers(go, c => c is EventTrigger))
            {
                call((EventTrigger)c);
            }
        }
    }
}
