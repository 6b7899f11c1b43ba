// Stand-in for the Unity engine's player loop: scenes, frames, lifecycle calls, cloning and destroying.
// The host program drives it; nothing here is part of Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        internal static int frame;
        static int building;
        static string pendingScene;
        static bool focusPending;

        public static bool quit { get; internal set; }
        public static string activeScene { get; private set; }
        public static IEnumerable<GameObject> Objects => all;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Marks a hierarchy as an asset (a prefab): no lifecycle, not found in the scene, only its clones live.
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            all.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        // Clears every object, timer and key, for a fresh start of the player (tests).
        public static void Reset()
        {
            foreach (var go in all.ToList()) go.destroyed = true;
            all.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); keysDown.Clear();
            now = 0; frame = 0; quit = focusPending = false; pendingScene = activeScene = null;
            Application.targetFrameRate = -1;
        }

        public static void LoadScene(string name) => pendingScene = name;

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        // The app loses or gets back the focus: every live behaviour hears OnApplicationFocus.
        public static void Focus(bool focus)
        {
            foreach (var b in Behaviours().Where(b => b.live).ToList()) Call(b, "OnApplicationFocus", focus);
        }

        // Runs game time in frames of Time.deltaTime until the given seconds have passed.
        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (now < end - 1e-9 && !quit) Frame();
        }

        public static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => b.live && !b.started).ToList())
                if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
            if (focusPending) { focusPending = false; Focus(true); }
            foreach (var b in Behaviours().Where(b => b.started).ToList())
                if (b.live) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (!c.done && frame >= c.resumeFrame && now >= c.resumeAt - 1e-6 && !c.Step()) c.done = true;
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.Where(i => now >= i.at - 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            keysDown.Clear();
            while (destroyQueue.Count > 0)
            {
                var queued = destroyQueue.ToList();
                destroyQueue.Clear();
                queued.ForEach(DestroyNow);
            }
            if (pendingScene != null) BuildScene();
        }

        static void BuildScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in all.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            int first = all.Count;
            building++;
            try { scenes[name](); }
            finally { building--; }
            activeScene = name;
            foreach (var go in all.Skip(first).Where(g => g.transform.parent == null).ToList()) Sync(go);
            // The window has the focus as the scene comes up: OnApplicationFocus(true) follows its first Starts.
            focusPending = true;
        }

        static IEnumerable<Behaviour> Behaviours() => all.SelectMany(g => g.components).OfType<Behaviour>();

        internal static GameObject GameObjectOf(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        internal static void Attach(GameObject go, Component component)
        {
            component.gameObject = go;
            go.components.Add(component);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Refresh(Behaviour b)
        {
            if (building > 0) return;
            bool active = b.Alive && b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool should = b.enabled && active;
            if (should == b.live) return;
            b.live = should;
            Call(b, should ? "OnEnable" : "OnDisable");
        }

        // After an object's activeInHierarchy changed: lifecycle calls down its hierarchy.
        internal static void Sync(GameObject go)
        {
            if (building > 0 || go.destroyed) return;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                Refresh(b);
                if (!go.activeInHierarchy && b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform) Sync(child.gameObject);
        }

        // Calls a lifecycle or message method by name, private or not; false when there is none.
        internal static bool Call(Behaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name + args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return false;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.active = false;
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                all.Remove(go);
                go.transform.Detach();
                return;
            }
            if (obj is Behaviour b)
            {
                if (b.live) { b.live = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                if (b is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            }
            var component = obj as Component;
            if (component is Transform) return;
            component?.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = GameObjectOf(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                else copy.transform.position = source.transform.position;
            }
            finally { building--; }
            Sync(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Copies what Unity serializes: public and [SerializeField] fields, references into the clone remapped.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object obj: return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case string _: return value;
                case Array array when array.Rank == 1:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CloneValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CloneValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            // Here a field holding an instance of a class without [Serializable] ends up shared by
            // reference between the original and the clone. Unity does not serialize such fields,
            // so its clone keeps the field's own default or initializer value.
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, type, map);
            return copy;
        }
    }
}
