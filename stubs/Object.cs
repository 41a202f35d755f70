// Stand-in for Unity's objects, game objects, components and transforms: only what the game's scripts
// call, plus the few calls the host makes. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string object_name;
        internal bool destroyed;

        public virtual string name { get { return object_name; } set { object_name = value; } }

        // Unity's fake null: a destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = ReferenceEquals(a, null) || a.destroyed;
            bool b_null = ReferenceEquals(b, null) || b.destroyed;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return o is Object other && this == other; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.destroy_queue.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation is ignored.
            return Clone(original, null, position);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, position);
        }

        // Copies the whole tree, points references into the original tree at the copies, then wakes it.
        private static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            if (position != null) copy.transform.position = position.Value;
            Engine.WakeTree(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.active_self = source.active_self;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject child_copy = CopyTree(child.gameObject, map);
                child_copy.transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies public fields only, while Unity also copies private fields marked SerializeField;
        /// arrays stay shared with the original rather than copied as Unity does.
        /// </summary>
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList new_list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) new_list.Add(Remap(item, map));
                return new_list;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active_self = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>
        /// (host) Passing typeof(RectTransform) makes a UI object.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        public bool activeSelf { get { return active_self; } }

        public bool activeInHierarchy { get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity; turning an object on only sends Awake to
        /// behaviours that have not had it.
        /// </summary>
        public void SetActive(bool value)
        {
            active_self = value;
            if (value) Engine.WakeTree(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            Engine.Wake(component);
            return component;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>
        /// Matches the whole name only; Unity also accepts a path of names split by slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    /// <summary>
    /// Position only: the world position is the parent's plus the local one; rotation and scale do
    /// not move children.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform parent_transform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent { get { return parent_transform; } set { SetParent(value); } }

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            if (parent_transform != null) parent_transform.children.Remove(this);
            parent_transform = parent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Looks only at direct children by exact name; Unity's Transform.Find also follows a path
        /// split by slashes.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

        /// <summary>
        /// Always the world axes, since nothing rotates here; Unity derives them from the rotation.
        /// </summary>
        public Vector3 up { get { return new Vector3(0, 1, 0); } }
        public Vector3 right { get { return new Vector3(1, 0, 0); } }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }

        public void StopAllCoroutines()
        {
            foreach (Coroutine routine in Engine.coroutines.Where(c => c.owner == (object)this)) routine.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
