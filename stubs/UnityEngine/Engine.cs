// Stand-in for the Unity player loop: the host registers a builder per scene name and runs
// frames of fixed simulated time. Each frame loads a requested scene, calls Start and Update,
// steps tweens, Invoke calls and coroutines, then destroys what was destroyed during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Simulated seconds per frame.</summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Timer> _timers = new List<Timer>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static List<Behaviour> _pendingAwake;
        private static string _pendingScene;
        private static int _pendingFrame;
        private static AsyncOperation _pendingOperation;

        /// <summary>Steps run each frame after Update (the tween engine adds its own).</summary>
        internal static event Action<float> LateSteps;

        internal static event Action Resetting;

        public static IEnumerable<GameObject> Objects
        {
            get { return _objects.Where(o => !o.destroyed).ToList(); }
        }

        public static void RegisterScene(string name, Action builder)
        {
            _scenes[name] = builder;
        }

        /// <summary>Destroys every object, forgets timers and restarts the clock.</summary>
        public static void Reset()
        {
            foreach (var go in _objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            _objects.Clear();
            _coroutines.Clear();
            _timers.Clear();
            _destroyQueue.Clear();
            _pendingScene = null;
            _pendingOperation = null;
            Resetting?.Invoke();
            Time.Reset();
        }

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            var end = Time.realtimeSinceStartup + seconds - FrameTime / 2;
            do Frame(); while (Time.realtimeSinceStartup < end);
        }

        public static void Frame()
        {
            if (_pendingScene != null && Time.frameCount >= _pendingFrame) LoadPendingScene();
            if (_pendingOperation != null) _pendingOperation.progress = 0.9f;
            // Every frame advances time by the same FrameTime, so deltaTime is always 1/30 second
            // here, unlike Unity, where it follows the real length of each frame.
            Time.Advance(FrameTime);
            foreach (var b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled && b.awoken)) CallStart(b);
            foreach (var b in Behaviours())
            {
                if (b.destroyed || !b.isActiveAndEnabled || !b.awoken) continue;
                if (!b.started) CallStart(b);
                // Only Start and Update are sent each frame; Unity's FixedUpdate and LateUpdate
                // messages are never called in this stub.
                Send(b, "Update");
            }
            LateSteps?.Invoke(Time.deltaTime);
            foreach (var timer in _timers.ToList())
            {
                var now = timer.realtime ? Time.realtimeSinceStartup : Time.time;
                if (now < timer.due || !_timers.Remove(timer)) continue;
                timer.action();
            }
            foreach (var c in _coroutines.ToList())
            {
                if (!c.endOfFrame && c.Ready()) Resume(c);
            }
            foreach (var c in _coroutines.ToList())
            {
                if (c.endOfFrame) Resume(c);
            }
            foreach (var o in _destroyQueue.ToList()) DestroyNow(o);
            _destroyQueue.Clear();
        }

        /// <summary>
        /// The app loses focus and quits, as on a phone: then every object is destroyed, the
        /// newest first, and PlayerPrefs are written.
        /// </summary>
        public static void Quit()
        {
            Focus(false);
            foreach (var b in Behaviours().Where(b => b.isActiveAndEnabled)) Send(b, "OnApplicationQuit");
            foreach (var go in Enumerable.Reverse(_objects.Where(o => o.transform.parent == null).ToList())) DestroyNow(go);
            PlayerPrefs.Save();
        }

        /// <summary>The app gets or loses focus: Unity tells it once the first scene has started, and before it quits.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (var b in Behaviours().Where(b => b.isActiveAndEnabled)) Send(b, "OnApplicationFocus", hasFocus);
        }

        internal static void RequestScene(string name, int frames, AsyncOperation operation)
        {
            if (!_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            _pendingScene = name;
            _pendingFrame = Time.frameCount + frames;
            _pendingOperation = operation;
        }

        private static void LoadPendingScene()
        {
            var name = _pendingScene;
            var operation = _pendingOperation;
            _pendingScene = null;
            _pendingOperation = null;
            foreach (var go in _objects.Where(o => o.transform.parent == null && !o.keptOnLoad && !o.destroyed).ToList()) DestroyNow(go);
            _objects.RemoveAll(o => o.destroyed);
            Build(_scenes[name]);
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        /// <summary>
        /// Runs a scene builder as Unity loads a scene: the objects and their fields are set up
        /// first, and Awake and OnEnable run after, for what is active.
        /// </summary>
        public static void Build(Action builder)
        {
            var outer = _pendingAwake;
            _pendingAwake = new List<Behaviour>();
            try
            {
                builder();
            }
            finally
            {
                var pending = _pendingAwake;
                _pendingAwake = outer;
                foreach (var b in pending) Wake(b);
            }
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
        }

        private static List<Behaviour> Behaviours()
        {
            return _objects.Where(o => !o.destroyed).SelectMany(o => o.components).OfType<Behaviour>().ToList();
        }

        internal static void Added(Component component)
        {
            var b = component as Behaviour;
            if (b == null) return;
            if (_pendingAwake != null) _pendingAwake.Add(b);
            else Wake(b);
        }

        private static void Wake(Behaviour b)
        {
            if (b.destroyed || b.owner == null || !b.owner.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.owner.activeInHierarchy)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        private static void Sleep(Behaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (_pendingAwake != null) return;
            foreach (var g in Hierarchy(go).ToList())
            {
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                {
                    if (nowActive) Wake(b);
                    else if (!g.activeInHierarchy)
                    {
                        Sleep(b);
                        (b as MonoBehaviour)?.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled) Wake(b);
            else Sleep(b);
        }

        private static void CallStart(Behaviour b)
        {
            b.started = true;
            var result = Send(b, "Start");
            if (result is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!_destroyQueue.Contains(o)) _destroyQueue.Add(o);
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                _objects.RemoveAll(g => ReferenceEquals(g, go));
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    Sleep(b);
                    (b as MonoBehaviour)?.StopAllCoroutines();
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                if (c is not Transform) c.owner?.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else o.destroyed = true;
        }

        /// <summary>Calls a message (Awake, Update, a method given by name) if the type has it.</summary>
        internal static object Send(object target, string method, params object[] args)
        {
            var info = Find(target.GetType(), method, args.Length);
            return info == null ? null : Invoke(info, target, args);
        }

        /// <summary>Calls a method by name (Invoke, StartCoroutine, persistent calls).</summary>
        public static object Call(object target, string method, params object[] args)
        {
            var info = Find(target.GetType(), method, args.Length);
            // A name the type lacks throws here, while Unity logs an error for a missing Invoke or
            // StartCoroutine target and carries on.
            if (info == null) throw new MissingMethodException(target.GetType().Name, method);
            return Invoke(info, target, args);
        }

        private static object Invoke(MethodInfo info, object target, object[] args)
        {
            try
            {
                return info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>The most derived declaration wins, as with Unity's messages.</summary>
        private static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (_methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            _methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            _coroutines.Add(c);
            Resume(c);
            return c;
        }

        private static void Resume(Coroutine c)
        {
            c.endOfFrame = false;
            if (c.stopped || !c.owner)
            {
                Finish(c);
                return;
            }
            bool more = c.routine.MoveNext();
            if (!more || c.stopped || !c.owner)
            {
                Finish(c);
                return;
            }
            c.Wait(c.routine.Current);
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            _coroutines.Remove(c);
            c.owner?.coroutines.Remove(c);
            foreach (var parent in _coroutines.Where(p => p.waitingOn == c).ToList()) Resume(parent);
        }

        /// <summary>Runs an action after a delay in scaled or real time.</summary>
        internal static void After(float seconds, bool realtime, Action action)
        {
            var now = realtime ? Time.realtimeSinceStartup : Time.time;
            _timers.Add(new Timer { due = now + seconds, realtime = realtime, action = action });
        }

        private class Timer
        {
            public float due;
            public bool realtime;
            public Action action;
        }

        /// <summary>
        /// Copies a GameObject (or a component's GameObject) with its components and children.
        /// Serialized fields are copied, and references to parts of the original point at the
        /// clone's parts.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject cloneGo = null;
            Build(() =>
            {
                cloneGo = CloneHierarchy(sourceGo, map);
                // Only serialized fields are copied, and the walk stops at MonoBehaviour, so a
                // cloned SpriteRenderer, Camera, TextMesh, Animator or AudioSource keeps its
                // property defaults (no sprite, white colour, no clip and so on). A Renderer's
                // enabled flag is not copied either, whereas Unity's Instantiate copies all of
                // these.
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                    CopyFields(pair.Key, pair.Value, map);
                cloneGo.name = sourceGo.name + "(Clone)";
                cloneGo.transform.SetParent(parent, false);
            });
            return original is GameObject ? cloneGo : map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = go.AddComponentInternal(c.GetType());
                Added(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneHierarchy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    f.SetValue(target, CloneValue(f.GetValue(source), f.FieldType, map));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                && IsSerializable(f.FieldType);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        private static object CloneValue(object value, Type type, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var elementType = type.GetElementType();
                    var copy = Array.CreateInstance(elementType, array.Length);
                    for (var i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), elementType, map), i);
                    return copy;
                case IList list:
                    var itemType = type.GetGenericArguments()[0];
                    var newList = (IList)Activator.CreateInstance(type);
                    foreach (var item in list) newList.Add(CloneValue(item, itemType, map));
                    return newList;
            }
            if (type.IsValueType) return value;
            var instance = NewInstance(value.GetType());
            CopyFields(value, instance, map);
            return instance;
        }

        /// <summary>A serialized value's new instance: its constructor runs when it has one without arguments.</summary>
        internal static object NewInstance(Type type)
        {
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
