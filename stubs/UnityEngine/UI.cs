// Stand-in for Unity's UI, events, event system and scene manager (not Unity): state only, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour, UnityEngine.EventSystems.IPointerClickHandler
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();

        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (enabled) onClick.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>The host reports no pointer over the UI.</summary>
        public bool IsPointerOverGameObject() => false;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position;
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame: the scene's objects go, then the builder of scene index runs.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The scripts name this namespace; what they call of the network is WWW.</summary>
    internal static class NetworkingNamespace { }
}
