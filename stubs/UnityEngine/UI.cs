// Stand-in for Unity's UI: Graphic, Image, Text, RawImage, Button, Slider, CanvasGroup, UnityEvent and the event system with its pointer handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>
        /// Takes the whole texture's pixel size, while Unity uses the sprite's own rect.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture2D texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// A CanvasGroup whose interactable is false does not stop the click here, unlike Unity.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    /// <summary>Turns the pointer into events on the UI objects under it, front-most first.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        GameObject pressed, dragged, clickable;
        Vector2 last;

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        /// <summary>
        /// Front-most is taken as last in hierarchy order across all roots; canvas sort order and
        /// cameras play no part, unlike Unity.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            Vector3 world = new Camera().ScreenToWorldPoint(eventData.position);
            List<GameObject> drawn = new List<GameObject>();
            foreach (GameObject root in Engine.Roots) Collect(root.transform, world, drawn, true);
            drawn.Reverse();
            raycastResults.AddRange(drawn.Select(g => new RaycastResult { gameObject = g }));
        }

        static void Collect(Transform t, Vector3 world, List<GameObject> hits, bool raycastable)
        {
            if (!t.gameObject.activeInHierarchy) return;
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts) raycastable = false;
            UI.Graphic g = t.GetComponent<UI.Graphic>();
            if (raycastable && g != null && g.enabled && g.raycastTarget && ((RectTransform)t).Contains(world)) hits.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray()) Collect(child, world, hits, raycastable);
        }

        static GameObject Handler<T>(GameObject start)
        {
            for (Transform t = start == null ? null : start.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call)
        {
            if (go == null) return;
            foreach (T h in go.GetComponents<T>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) Engine.Guard(() => call(h, data));
        }

        /// <summary>
        /// Pointer enter and exit handlers are never called here, though Unity calls them as the
        /// pointer crosses objects.
        /// </summary>
        void Update()
        {
            PointerEventData data = new PointerEventData(this) { position = Input.mousePosition };
            if (Input.GetMouseButtonDown(0))
            {
                List<RaycastResult> hits = new List<RaycastResult>();
                RaycastAll(data, hits);
                GameObject hit = hits.Count > 0 ? hits[0].gameObject : null;
                pressed = Handler<IPointerDownHandler>(hit);
                clickable = Handler<IPointerClickHandler>(hit);
                dragged = Handler<IDragHandler>(hit);
                if (pressed == null) pressed = clickable;
                last = data.position;
                Execute<IPointerDownHandler>(pressed, data, (h, d) => h.OnPointerDown(d));
            }
            else if (Input.GetMouseButton(0) && data.position != last)
            {
                // Any change of position counts as a drag here, while Unity waits for the pointer
                // to pass its drag threshold.
                last = data.position;
                Execute<IDragHandler>(dragged, data, (h, d) => h.OnDrag(d));
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (data.position != last) Execute<IDragHandler>(dragged, data, (h, d) => h.OnDrag(d));
                Execute<IPointerUpHandler>(pressed, data, (h, d) => h.OnPointerUp(d));
                List<RaycastResult> hits = new List<RaycastResult>();
                RaycastAll(data, hits);
                if (clickable != null && hits.Count > 0 && Handler<IPointerClickHandler>(hits[0].gameObject) == clickable)
                    Execute<IPointerClickHandler>(clickable, data, (h, d) => h.OnPointerClick(d));
                pressed = dragged = clickable = null;
            }
        }
    }
}
