// Stand-in for Unity's object model (UnityEngine): named objects that can be destroyed,
// GameObjects in a hierarchy with components, and the MonoBehaviour messages and coroutines that
// PlayerLoop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed;

        public string name { get; set; }

        protected Object() => live.Add(this);

        /// <summary>False once the object has been destroyed.</summary>
        public static bool IsNativeObjectAlive(Object o) => !(o is null) && !o.destroyed;

        public static implicit operator bool(Object o) => IsNativeObjectAlive(o);

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsNativeObjectAlive(x), yAlive = IsNativeObjectAlive(y);
            return xAlive && yAlive ? ReferenceEquals(x, y) : xAlive == yAlive;
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && !IsNativeObjectAlive(this);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Returns only the name in this stub, while Unity's ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// Destroys at once in this stub: children first, then the object's components in reverse
        /// order, and the object leaves the live list before Destroy returns, whereas Unity's
        /// Destroy waits until after the current update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!IsNativeObjectAlive(o))
                return;
            if (o is GameObject go)
                go.DestroyHierarchy();
            else if (o is Component c)
                c.DestroyComponent();
        }

    }

    public static class Resources
    {
        /// <summary>Every live object of the type, active or not.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.live.OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        private bool wasActive;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            wasActive = true;
            foreach (var type in components)
                AddComponent(type);
        }

        public GameObject(string name, Transform parent, params Type[] components) : this(name)
        {
            transform.SetParent(parent);
            foreach (var type in components)
                AddComponent(type);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public Scene scene => new Scene { isLoaded = IsNativeObjectAlive(this) };

        public void SetActive(bool value)
        {
            activeSelf = value;
            PlayerLoop.RefreshActive(this);
        }

        internal void OnActiveChanged()
        {
            bool active = activeInHierarchy;
            if (active == wasActive)
                return;
            wasActive = active;
            if (active)
                foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                    c.AwakeOnce();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                mb.AwakeOnce();
            return c;
        }

        public T GetComponent<T>() => components.Where(IsNativeObjectAlive).OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(IsNativeObjectAlive).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        /// <summary>Depth first, this object first, children in sibling order.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => SelfAndDescendants().Where(x => includeInactive || x.activeInHierarchy).SelectMany(x => x.GetComponents<T>()).ToArray();

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var x in child.gameObject.SelfAndDescendants())
                    yield return x;
        }

        /// <summary>Finds an active object by name or by a path of names from a root object.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            // Only root objects are matched against the first name in this stub, so a bare name
            // never finds a child, unlike Unity, which finds an active object of that name
            // anywhere in the hierarchy.
            foreach (var root in live.OfType<GameObject>().Where(x => !x.destroyed && x.transform.parent is null && x.name == parts[0]))
            {
                var t = parts.Length > 1 ? root.transform.Find(string.Join("/", parts.Skip(1))) : root.transform;
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        internal void DestroyHierarchy()
        {
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyHierarchy();
            transform.Detach();
            foreach (var c in Enumerable.Reverse(components.ToArray()))
                c.DestroyComponent();
            destroyed = true;
            live.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>This object's components of the type, then its parents', up to the root.</summary>
        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            // Inactive parents are searched too in this stub, unlike Unity's GetComponentsInParent
            // without includeInactive, which skips components on inactive objects.
            for (var t = transform; t != null; t = t.parent)
                found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        internal virtual void DestroyComponent()
        {
            if (destroyed)
                return;
            if (this is MonoBehaviour mb)
                mb.SendOnDestroy();
            destroyed = true;
            live.Remove(this);
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
            if (!(gameObject is null))
                PlayerLoop.RefreshActive(gameObject);
        }

        internal void Detach()
        {
            parent?.children.Remove(this);
            parent = null;
        }

        public void SetAsLastSibling()
        {
            if (parent is null)
                return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        /// <summary>A child by name, or a descendant by a path of names.</summary>
        public Transform Find(string name)
            => name.Split('/').Aggregate(this, (t, part) => t?.children.FirstOrDefault(x => x.gameObject.name == part));

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>Shows or hides a part of the UI without deactivating it.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && IsNativeObjectAlive(this) && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private bool awoken;
        internal bool started;

        internal void AwakeOnce()
        {
            if (awoken)
                return;
            awoken = true;
            PlayerLoop.Add(this);
            SendMessage("Awake");
        }

        internal void SendOnDestroy()
        {
            if (awoken)
                SendMessage("OnDestroy");
            PlayerLoop.StopCoroutines(this);
        }

        /// <summary>Calls a Unity message, private or not, as the engine does.</summary>
        internal void SendMessage(string message)
        {
            for (var type = GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal bool endOfFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public bool isLoaded { get; set; }
    }
}
