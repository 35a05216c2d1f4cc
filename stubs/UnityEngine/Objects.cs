// Plain stand-in for the Unity engine, written from what the scripts in src/ call: objects, their
// components and the transform hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, components and transform hierarchy; every new or cloned GameObject
    /// joins the scene list that the frame loop walks.
    /// </summary>
    public class Object
    {
        private static int lastInstanceID;
        private int instanceID = ++lastInstanceID;

        public int GetInstanceID() => instanceID;

        /// <summary>
        /// The first component of type T on an active object of the scene, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Clones a GameObject with its components and children; the clone's scripts start anew.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here: a Component passed as original throws
            // InvalidCastException, while Unity clones the component's object.
            GameObject clone = ((GameObject)original).clone(null);
            clone.name = ((GameObject)original).name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        internal Object copy()
        {
            Object o = (Object)MemberwiseClone();
            o.instanceID = ++lastInstanceID;
            return o;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        private bool active = true;
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, scripts get no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// <summary>
        /// Unlike Unity, an added script gets no Awake or OnEnable.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// The first active object with the tag, or null.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal GameObject clone(Transform parent)
        {
            GameObject g = (GameObject)copy();
            g.components = new List<Component>();
            foreach (Component c in components)
            {
                Component k = (Component)c.copy();
                k.gameObject = g;
                if (k is MonoBehaviour m) m.started = false;
                if (k is Transform t) { t.copied(parent); g.transform = t; }
                g.components.Add(k);
            }
            Engine.objects.Add(g);
            foreach (Transform child in transform.children) child.gameObject.clone(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    /// <summary>
    /// Keeps the local position, rotation and scale; world values go through the parents' position
    /// and rotation.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Setting the parent keeps the local values.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            // Unity keeps world position, rotation and scale when reparenting; this stub keeps the
            // local values, so the world ones change.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal void copied(Transform parent)
        {
            children = new List<Transform>();
            parentTransform = null;
            this.parent = parent;
        }

        public Vector3 position
        {
            // Unlike Unity, the parents' scale is ignored.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);
        public Vector3 right => rotation * new Vector3(1f, 0f, 0f);
        public Vector3 up => rotation * new Vector3(0f, 1f, 0f);

        /// <summary>
        /// Turns forward to the point, with up towards the world's up; a zero direction keeps the
        /// rotation.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 1e-6f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public void LookAt(Transform target) => LookAt(target.position);

        /// <summary>
        /// Rotates by Euler angles about the object's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Transform GetChild(int index) => children[index];
    }
}
