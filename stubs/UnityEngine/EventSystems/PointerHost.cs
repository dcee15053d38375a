// Host helper (not part of the engine's API): delivers pointer clicks, enters and exits to a GameObject's
// handlers, as the engine's event system does after a UI raycast hits that object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerHost
    {
        // Objects the pointer is over, deepest first.
        private static readonly List<GameObject> hovered = new List<GameObject>();

        /// <summary>
        /// Left click on target: the first object from target upward that has a click handler gets the
        /// click on all its active handlers. Returns false when the object cannot be hit or nothing handled it.
        /// </summary>
        public static bool Click(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            if (!CanBeHit(target))
            {
                return false;
            }
            PointerEventData data = NewData(target, button);
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<IPointerClickHandler> handlers = Handlers<IPointerClickHandler>(t.gameObject);
                if (handlers.Count > 0)
                {
                    data.pointerPress = t.gameObject;
                    data.clickCount = 1;
                    foreach (IPointerClickHandler handler in handlers)
                    {
                        handler.OnPointerClick(data);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pointer moves onto target: objects no longer under the pointer get an exit, then target and its
        /// ancestors that were not hovered yet get an enter (deepest first).
        /// </summary>
        public static bool Enter(GameObject target)
        {
            if (!CanBeHit(target))
            {
                return false;
            }
            List<GameObject> chain = Chain(target);
            PointerEventData data = NewData(target, PointerEventData.InputButton.Left);
            foreach (GameObject old in hovered.ToArray())
            {
                if (old == null || !chain.Contains(old))
                {
                    hovered.Remove(old);
                    SendExit(old, data);
                }
            }
            bool handled = false;
            foreach (GameObject go in chain)
            {
                if (!hovered.Contains(go))
                {
                    handled |= SendEnter(go, data);
                }
            }
            hovered.Clear();
            hovered.AddRange(chain);
            return handled;
        }

        /// <summary>
        /// A UI raycast reaches an object that is active, not under a disabled Canvas and not under a
        /// CanvasGroup that has blocksRaycasts off.
        /// </summary>
        public static bool CanBeHit(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                }
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool SendEnter(GameObject go, PointerEventData data)
        {
            List<IPointerEnterHandler> handlers = Handlers<IPointerEnterHandler>(go);
            foreach (IPointerEnterHandler handler in handlers)
            {
                handler.OnPointerEnter(data);
            }
            return handlers.Count > 0;
        }

        private static bool SendExit(GameObject go, PointerEventData data)
        {
            if (go == null)
            {
                return false;
            }
            List<IPointerExitHandler> handlers = Handlers<IPointerExitHandler>(go);
            foreach (IPointerExitHandler handler in handlers)
            {
                handler.OnPointerExit(data);
            }
            return handlers.Count > 0;
        }

        private static PointerEventData NewData(GameObject target, PointerEventData.InputButton button)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = button;
            data.position = Input.mousePosition;
            data.pointerEnter = target;
            return data;
        }

        private static List<GameObject> Chain(GameObject target)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            return chain;
        }

        // Handlers on the object's components; a Behaviour must be active and enabled, as in the engine.
        private static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            List<T> result = new List<T>();
            foreach (Component component in go.GetComponents<Component>())
            {
                T handler = component as T;
                if (handler == null)
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                result.Add(handler);
            }
            return result;
        }
    }
}
