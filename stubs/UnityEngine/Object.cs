// A stand-in for the Unity engine, not the engine: objects, components, game objects, transforms.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What the engine owns; a destroyed object compares equal to null and is false as a bool.
    /// </summary>
    public class Object
    {
        internal bool m_destroyed;

        public string name { get; set; }

        static bool Gone(Object o) => o is null || o.m_destroyed;

        public static bool operator ==(Object a, Object b) => a is null || b is null ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones the object with its components and children, at the given place.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = original.Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.SetPositionAndRotation(position, rotation);
            return clone;
        }

        /// <summary>
        /// Destroys the object at the end of the frame, or once t seconds have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.At(t, () => Engine.Kill(obj));

        public static void DontDestroyOnLoad(GameObject target) => target.m_kept = true;
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

        public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        /// <summary>
        /// Runs the routine up to its first yield now, then on: null waits a frame, WaitForSeconds its time.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        /// <summary>
        /// Calls the method by name after time seconds, even on a disabled component.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.At(time, () => { if (this) Engine.Send(this, methodName); });
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_kept;

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.s_objects.Add(this);
        }

        /// <summary>
        /// The first active object of the scene with that name, or null.
        /// </summary>
        public static GameObject Find(string name) => Engine.s_objects.Find(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Adds the component; a script's Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        /// <summary>
        /// Calls the method by name on every script of the object, disabled ones included.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in m_components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Engine.Send(component, methodName, value);
                }
            }
        }

        Component Add(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
            if (component is MonoBehaviour)
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (Component component in m_components)
            {
                if (!(component is Transform))
                {
                    Component copy = component.Copy();
                    if (copy is MonoBehaviour script)
                    {
                        script.m_started = false;
                    }
                    clone.Add(copy);
                }
            }
            foreach (Transform child in transform.m_children)
            {
                child.gameObject.Clone(clone.transform);
            }
            return clone;
        }
    }

    /// <summary>
    /// Place in the hierarchy: the world position is the parent's plus the local one, with no
    /// rotation or scale composed.
    /// </summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        /// <summary>
        /// Moves the transform under the parent (or to the root for null), keeping its world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.m_children.Remove(this);
            parent = newParent;
            newParent?.m_children.Add(this);
            position = world;
        }

        /// <summary>
        /// The direct child with that name, or null.
        /// </summary>
        public Transform Find(string childName) => m_children.Find(c => c.gameObject.name == childName);
        public Transform GetChild(int index) => m_children[index];

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }
    }
}
