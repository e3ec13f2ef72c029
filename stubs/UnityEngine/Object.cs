// A stand-in for the Unity engine, written for this project: objects, components and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object exists) => exists != null;

        // Copies the object and its components into the scene, active.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            // Only this object's own components are copied, not its children, unlike Unity, which
            // clones the whole hierarchy.
            foreach (Component component in original.components.Skip(1))
            {
                Component part = (Component)component.MemberwiseClone();
                part.gameObject = copy;
                copy.components.Add(part);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        // The components of every active object, in the order the objects were made.
        internal static IEnumerable<Component> ActiveComponents() => all.Where(o => o.activeInHierarchy).SelectMany(o => o.components);

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        IEnumerable<GameObject> SelfAndChildren() => all.Where(o => o.transform.parent == transform).SelectMany(o => o.SelfAndChildren()).Prepend(this);

        public T GetComponentInChildren<T>() => SelfAndChildren().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Resume())
            {
                // Coroutines added here keep running even if the object is later deactivated,
                // while Unity stops them.
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public class Coroutine
    {
        IEnumerator routine;
        internal float resumeAt;
        internal int frame;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // Runs to the next yield; false once the routine has ended.
        internal bool Resume()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext())
            {
                return false;
            }
            // Any yielded value other than WaitForSeconds, including a Coroutine, waits one frame,
            // whereas Unity waits for a yielded coroutine to finish.
            resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain field, so assigning it keeps localPosition and the world position moves,
        /// whereas Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }
}
