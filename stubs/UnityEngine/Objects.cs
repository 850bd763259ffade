// Stands in for the Unity engine: objects, components and transforms. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && o.Alive;
        }

        internal virtual bool Alive => !destroyed;

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.components.Where(c => type.IsInstanceOfType(c) && c && c.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>A destroyed object and its children are gone from the scene.</summary>
        public static void Destroy(Object o)
        {
            // Takes effect at once in this stub, so the object tests false straight away, unlike
            // Unity, which destroys it only after the current frame's updates.
            o.destroyed = true;
        }

        /// <summary>There is only one scene here, so nothing is ever unloaded.</summary>
        public static void DontDestroyOnLoad(Object o) { }

        /// <summary>Copies the object, its components and its children, and makes the copy a child of parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { layer = original.layer, tag = original.tag };
            copy.activeSelf = original.activeSelf;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // A shallow copy: fields that point to other objects in the original's hierarchy
                // still point there, unlike Unity, which points them at the matching objects of
                // the clone.
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awake = clone.started = false;
                copy.Attach(clone);
            }
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Transform child in original.transform.children.ToList()) Instantiate(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => Alive && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            Engine.Unserialized(c);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            components.Add(c);
            Engine.components.Add(c);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>An inactive object gets no messages and its coroutines stop; one first made active wakes.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Awaken();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal bool awake, started;

        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing in this stub, unlike Unity, which returns a Coroutine that can be passed
        /// to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Advance(new Engine.Routine { owner = this, body = routine });
        }

        /// <summary>Starts the coroutine method of that name, private ones too.</summary>
        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        }
    }

    /// <summary>A child follows its parent by plain offset: there is no rotation or scale in positions.</summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return point - position;
        }
    }
}
