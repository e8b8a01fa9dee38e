// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject): identity and Unity's null rules, the component
// lists, activation with the lifecycle messages, coroutines and Invoke, Find and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // A destroyed object equals null and is false, as in Unity.
        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && (object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Unity writes the full type name with its namespace after the object's name, as in
            // "Cube (UnityEngine.GameObject)"; this stub writes only the short type name.
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.QueueDestroy(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            if (t <= 0) Destroy(obj);
            else Engine.After(t, false, () => Destroy(obj));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity honours DontDestroyOnLoad only for root GameObjects, or for components on
            // them, and warns otherwise. This stub instead marks the root of whatever object it is
            // given.
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched here, so asking for GameObject or ScriptableObject
            // finds nothing, whereas Unity also returns active GameObjects and loaded
            // ScriptableObjects.
            return Engine.Objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        private bool _activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; in this stub every new GameObject
            // gets a RectTransform as its first component.
            AddComponentInternal(typeof(RectTransform));
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var parent = transform.parent;
                return _activeSelf && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
        }

        public Component AddComponent(Type type)
        {
            var component = AddComponentInternal(type);
            Engine.Added(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponentInternal(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Unity's GetComponentInParent without includeInactive passes over inactive
            // GameObjects. This loop checks every ancestor whether it is active or not.
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Finds an active object by name, or by a path of names split by '/'.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in Engine.Objects.Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    var found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set { if (owner == null) base.name = value; else owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, started, onEnabled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (owner != null && owner.activeInHierarchy && awoken) Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && owner != null && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.stopped = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            Engine.After(time, false, () => { if (this) Engine.Call(this, methodName); });
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            // Unity leaves the name of an object made by CreateInstance empty; this stub names it
            // after its type.
            instance.name = type.Name;
            return instance;
        }
    }
}
