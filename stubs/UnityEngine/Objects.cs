// Stand-in for Unity's engine (not Unity): objects, game objects, components and transforms,
// written from what the game's scripts call. Lifecycle and frames live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Unity honours this only for a root object or a component on one and otherwise warns;
            // this stub instead marks the root of whatever hierarchy the object sits in as kept.
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) return t;
                foreach (Component c in go.components)
                    if (c is T found) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, isAsset, registered;
        internal long order;
        bool active = true;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Unity gives a new game object a plain Transform; here every one gets a
            // RectTransform, so a cast to RectTransform, as Graphic.rectTransform does, never
            // fails.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            if (register) Engine.Register(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool wasActive = activeInHierarchy;
            if (!value && wasActive) Engine.Deactivate(this);
            active = value;
            if (value && activeInHierarchy) Engine.Activate(this);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.CallMessage(mb, methodName, value);
        }

        /// <summary>
        /// Unity reads a '/' in the name as a path through the hierarchy; this stub only compares
        /// the whole string with each object's name.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.Live().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    public class Component : Object
    {
        GameObject owner;

        internal virtual void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnabled;
        [NonSerialized] internal long order;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive && !nowActive)
            {
                parentTransform = null;
                Engine.Deactivate(gameObject);
                parentTransform = p;
            }
            else if (!wasActive && nowActive) Engine.Activate(gameObject);
        }

        public Vector3 position
        {
            // Unlike Unity, which also applies the parent's rotation and scale, a child's world
            // position here is its parent's position plus its local offset, so a rotated parent
            // does not swing its children.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        float WorldAngle => localRotation.eulerAngles.z + (parentTransform == null ? 0 : parentTransform.WorldAngle);

        /// <summary>
        /// Unity returns all three angles; this stub gives only the z angle summed up the hierarchy
        /// and wrapped into 0 to 360, with x and y always 0.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(0, 0, ((WorldAngle % 360) + 360) % 360);

        public Vector3 up
        {
            get
            {
                float rad = WorldAngle * Mathf.Deg2Rad;
                return new Vector3(-Mathf.Sin(rad), Mathf.Cos(rad), 0);
            }
        }

        public void Rotate(Vector3 eulers) => localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);

        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
