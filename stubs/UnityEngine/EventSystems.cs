// Stand-in for the Unity engine: pointer events (EventTrigger, PointerEventData) and their dispatch for clicks and drags. Unity itself is not available here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData) { }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        public virtual void OnDrop(PointerEventData eventData) { }
    }

    // What Unity's EventSystem does for a player's pointer, on named objects instead of a raycast.
    public static class EventSystem // stand-in's own
    {
        private const int dragSteps = 5;

        private static bool IsClickHandler(Behaviour c) => c is Button || c is Toggle || c is EventTrigger;

        private static bool IsTrigger(Behaviour c) => c is EventTrigger;

        // Returns whether anything took the click. Clicks go, as in Unity, to the nearest object (go or an ancestor) with a click handler.
        public static bool Click(GameObject go) // stand-in's own
        {
            GameObject handler = go == null || !go.activeInHierarchy ? null : FindHandler(go, IsClickHandler);
            if (handler == null) return false;
            Vector3 p = handler.transform.position;
            Input.mousePosition = new Vector3(p.x, p.y, 0f);
            bool handled = false;
            foreach (Behaviour c in Handlers(handler, IsClickHandler))
            {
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
                }
            }
            return handled;
        }

        public static bool Drag(GameObject source, GameObject target) => target != null && DoDrag(source, target.transform.position, target); // stand-in's own

        public static bool Drag(GameObject source, Vector2 point) => DoDrag(source, point, null); // stand-in's own

        private static bool DoDrag(GameObject source, Vector3 end, GameObject target)
        {
            GameObject handler = source == null || !source.activeInHierarchy ? null : FindHandler(source, IsTrigger);
            if (handler == null) return false;
            Vector3 start = source.transform.position;
            start.z = 0f;
            end.z = 0f;
            Input.mousePosition = start;
            var data = new PointerEventData { position = start };
            Send(handler, t => t.OnBeginDrag(data));
            for (int i = 1; i <= dragSteps; i++)
            {
                Input.mousePosition = Vector3.Lerp(start, end, (float)i / dragSteps);
                data.position = Input.mousePosition;
                Send(handler, t => t.OnDrag(data));
            }
            if (target != null && target.activeInHierarchy)
            {
                Send(FindHandler(target, IsTrigger), t => t.OnDrop(data));
            }
            Send(handler, t => t.OnEndDrag(data));
            return true;
        }

        // The nearest object from go up to the root with an active, enabled component that handles the event.
        private static GameObject FindHandler(GameObject go, Func<Behaviour, bool> handles)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (Handlers(t.gameObject, handles).Count > 0) return t.gameObject;
            }
            return null;
        }

        private static List<Behaviour> Handlers(GameObject go, Func<Behaviour, bool> handles) =>
            go.GetComponents<Behaviour>().Where(c => c != null && c.isActiveAndEnabled && handles(c)).ToList();

        private static void Send(GameObject go, Action<EventTrigger> call)
        {
            if (go != null && go.activeInHierarchy)
            {
                foreach (Behaviour c in Handlers(go, IsTrigger))
                {
                    call((EventTrigger)c);
                }
            }
        }
    }
}
