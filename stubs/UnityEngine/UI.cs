/*
 * Stand-in for Unity's UI module (UnityEngine.UI, .Events, .EventSystems): Button with onClick and
 * interactable, Text, Image, Toggle, UnityEvent, and an EventSystem whose pointer target is set by
 * the host (the example's click command, or a test): IsPointerOverGameObject and RaycastAll
 * answer from it.
 */
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }
    public class Toggle : Selectable { public bool isOn; }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult { public GameObject gameObject; }

    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        /// <summary>The UI object under the pointer, set by the host.</summary>
        public GameObject hovered;

        public bool IsPointerOverGameObject() => hovered != null && hovered.activeInHierarchy;
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            if (IsPointerOverGameObject()) raycastResults.Add(new RaycastResult { gameObject = hovered });
        }
    }
}
