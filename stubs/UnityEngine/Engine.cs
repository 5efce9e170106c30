// Stand-in for Unity's engine (not Unity): the player loop. Lifecycle messages by name (Awake, OnEnable,
// Start, Update, OnDisable), Invoke, coroutines, end-of-frame destruction and scene loads, plus the few
// calls the host example uses to do Unity's part (EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal int resumeFrame;
        internal bool done;
    }

    /// <summary>What the host example calls to do Unity's part: register scene builders, run frames, make prefabs, deliver input.</summary>
    public static class EngineHost
    {
        public static void RegisterScene(int index, Action builder) => Engine.builders[index] = builder;

        /// <summary>Runs one frame: Time advances 1/30 s.</summary>
        public static void RunFrame() => Engine.RunFrame();

        /// <summary>Makes go (and its children) an asset outside the scene: no lifecycle, not found, kept across loads.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            Engine.MarkAsset(go);
            return go;
        }

        /// <summary>A finger (and the mouse button) down at a screen point, or lifted with null.</summary>
        public static void Touch(Vector2? screenPoint) => Input.Set(screenPoint, Engine.frame + 1);

        /// <summary>The live scene objects, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => Engine.Live();
    }

    internal static class Engine
    {
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeRecord> invokes = new List<InvokeRecord>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(string target, string method, object arg)> messages = new List<(string, string, object)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static long nextOrder;
        static bool loading;
        static int? pendingScene;
        internal static int frame;

        class InvokeRecord
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed).ToList();

        internal static void Register(GameObject go)
        {
            go.registered = true;
            go.order = nextOrder++;
            objects.Add(go);
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
        }

        static bool Lives(GameObject go) => go.registered && !go.isAsset && !go.destroyed;

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) mb.order = nextOrder++;
            if (!loading && c is MonoBehaviour m && Lives(c.gameObject) && c.gameObject.activeInHierarchy) AwakeAndEnable(m);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (loading || !Lives(go) || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) AwakeAndEnable(mb);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!Lives(go) || !go.activeSelf) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.onEnabled) continue;
                mb.onEnabled = false;
                Call(mb, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList()) Deactivate(child.gameObject);
        }

        // ---- reflection calls -------------------------------------------------------------------------
        static MethodInfo Find(Type type, string name, int argCount)
        {
            if (methodCache.TryGetValue((type, name + argCount), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methodCache[(type, name + argCount)] = found;
            return found;
        }

        static void Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m != null) Invoke(m, mb, null);
        }

        internal static void CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo withValue = Find(mb.GetType(), name, 1);
            MethodInfo without = Find(mb.GetType(), name, 0);
            if (withValue != null && (value != null || without == null))
            {
                Type p = withValue.GetParameters()[0].ParameterType;
                if (value != null && !p.IsInstanceOfType(value)) value = Convert.ChangeType(value, p);
                Invoke(withValue, mb, new[] { value });
            }
            else if (without != null) Invoke(without, mb, null);
        }

        // ---- messages from the Android side, delivered on the next frame ----------------------------------
        internal static void PostMessage(string target, string method, object arg)
        {
            lock (messages) messages.Add((target, method, arg));
        }

        // ---- coroutines and Invoke ---------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(c => c.owner == (object)owner);

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                co.done = true;
                return;
            }
            co.waitingFor = co.routine.Current;
            co.resumeFrame = frame + 1;
        }

        static bool Stopped(MonoBehaviour owner) => owner.destroyed || owner.gameObject.destroyed || !owner.gameObject.activeInHierarchy;

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (Stopped(co.owner))
                {
                    co.done = true;
                    continue;
                }
                // Only WaitForEndOfFrame and CustomYieldInstruction are actually waited on in this
                // stub. Any other yielded value, a Coroutine among them, resumes the routine on
                // the next frame. In Unity, yielding a Coroutine waits until that coroutine has
                // finished.
                bool ready = co.waitingFor switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    CustomYieldInstruction c => !endOfFrame && !c.keepWaiting,
                    _ => !endOfFrame && frame >= co.resumeFrame
                };
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeRecord { owner = owner, method = method, due = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (InvokeRecord rec in invokes.ToList())
            {
                if (!invokes.Contains(rec)) continue;
                if (rec.owner.destroyed || rec.owner.gameObject.destroyed)
                {
                    invokes.Remove(rec);
                    continue;
                }
                if (rec.due > Time.time + 1e-4f) continue;
                if (rec.rate > 0) rec.due += rec.rate;
                else invokes.Remove(rec);
                Call(rec.owner, rec.method);
            }
        }

        // ---- the frame ---------------------------------------------------------------------------------
        internal static void RunFrame()
        {
            frame++;
            Time.Advance();
            List<(string target, string method, object arg)> delivered;
            lock (messages)
            {
                delivered = messages.ToList();
                messages.Clear();
            }
            foreach (var (target, method, arg) in delivered) GameObject.Find(target)?.SendMessage(method, arg);

            foreach (MonoBehaviour mb in Behaviours().Where(m => !m.started).ToList())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.enabled || mb.started) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours().Where(m => m.started).ToList())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            RunInvokes();
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            DestroyQueued();
            if (pendingScene is int scene)
            {
                pendingScene = null;
                LoadNow(scene);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).OrderBy(m => m.order);

        // ---- scenes ------------------------------------------------------------------------------------
        internal static void LoadScene(int index) => pendingScene = index;

        static void LoadNow(int index)
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.kept)) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            long first = nextOrder;
            loading = true;
            try
            {
                builders[index]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in Live().Where(g => g.order >= first && g.transform.parent == null)) Activate(go);
        }

        // ---- destruction -------------------------------------------------------------------------------
        internal static void Destroy(Object obj)
        {
            if (obj) destroyQueue.Add(obj);
        }

        static void DestroyQueued()
        {
            // Destruction here calls OnDisable on enabled behaviours, but neither this method nor
            // DestroyNow calls OnDestroy. Unity calls OnDestroy on destroyed behaviours that had
            // been active.
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c && !c.destroyed)
                {
                    if (c is MonoBehaviour mb && mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable");
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.parent?.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- Instantiate -------------------------------------------------------------------------------
        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            RegisterTree(copy);
            Activate(copy);
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            if (parent != null)
            {
                parent.children.Add(go.transform);
                go.transform.parentTransform = parent;
            }
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) mb.order = 0;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void RegisterTree(GameObject go)
        {
            Register(go);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) mb.order = nextOrder++;
            foreach (Transform child in go.transform.children) RegisterTree(child.gameObject);
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool engineField = t.Assembly == engineAssembly;
                    if (!engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(MapValue(item, map));
                    return newList;
                default:
                    return value;
            }
        }
    }
}
