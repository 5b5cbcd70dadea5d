// Stand-in for the Unity engine: objects, components, the transform tree and Instantiate.
// Only what the game's scripts (src/) and the start (example/) call; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Active<T>().ToArray(); }

        /// <summary>
        /// Copies the whole object tree of original, its references into the tree pointed at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<object, object>();
            GameObject root = CopyTree(source, copies);
            root.activeSelf = false;
            foreach (var pair in copies)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, copies);
            root.transform.m_parent = null;
            root.transform.position = position;
            root.transform.rotation = rotation;
            root.Change(() => root.activeSelf = source.activeSelf);
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, isStatic = source.isStatic, activeSelf = source.activeSelf };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
                copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copies);
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> copies)
        {
            // The engine's own bookkeeping (Object, Component, MonoBehaviour) starts afresh.
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : Remap(f.GetValue(source), copies));
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), copies), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, copies));
                return copy;
            }
            // A plain class object outside the copied tree is shared by the original and the copy,
            // unlike Unity, which copies serializable classes by value.
            return value != null && copies.TryGetValue(value, out object mapped) ? mapped : value;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool isStatic;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { Change(() => activeSelf = value); }

        /// <summary>
        /// Makes a change to the tree, then sends Awake, OnEnable and OnDisable where it changed what is active.
        /// </summary>
        internal void Change(Action change)
        {
            List<GameObject> tree = Tree();
            change();
            foreach (GameObject g in tree)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                    b.Sync();
        }

        internal List<GameObject> Tree()
        {
            var tree = new List<GameObject> { this };
            foreach (Transform child in transform.children)
                tree.AddRange(child.gameObject.Tree());
            return tree;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
                Engine.behaviours.Add(b);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends no OnEnable or OnDisable, and Sync sends
        /// them on activation even to a disabled behaviour, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

        /// <summary>
        /// Brings the messages sent up to date with whether the object is active in the hierarchy.
        /// </summary>
        internal void Sync()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
                active = gameObject.activeInHierarchy;
            }
            if (active == live)
                return;
            live = active;
            if (live)
                Engine.Send(this, "OnEnable");
            else
            {
                Engine.StopCoroutines(this);
                Engine.Send(this, "OnDisable");
            }
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A world position with no local one: moving a parent leaves its children where they are,
        /// unlike Unity, where children move with it.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            gameObject.Change(() =>
            {
                if (m_parent != null)
                    m_parent.children.Remove(this);
                m_parent = newParent;
                if (newParent != null)
                    newParent.children.Add(this);
            });
        }
    }
}
