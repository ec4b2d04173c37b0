// Stand-in for the Unity engine: objects, components and the messages they get, written from how
// the game's scripts and the console host call them. No rendering, physics or audio.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.DestroyLater(obj, t);
        public static GameObject Instantiate(GameObject original) => original.Copy(original.name + "(Clone)");
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        // Only objects that are active in the hierarchy are found.
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal virtual void Kill() => destroyed = true;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        // Looks at this object first, then down its children.
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                // A copied script starts afresh.
                script.started = false;
                script.Send("Awake");
            }
            return component;
        }

        // Copies this object with its components and children; each copied script gets Awake, then Start.
        internal GameObject Copy(string copyName)
        {
            GameObject copy = new GameObject(copyName) { active = active };
            copy.transform.position = transform.position;
            foreach (Component component in components.Where(c => !(c is Transform)))
                copy.Attach(component.Clone());
            foreach (Transform child in transform.children)
                child.gameObject.Copy(child.gameObject.name).transform.SetParent(copy.transform);
            return copy;
        }

        internal override void Kill()
        {
            base.Kill();
            all.Remove(this);
            transform.SetParent(null);
            foreach (Component component in components) component.destroyed = true;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        internal Component Clone() => (Component)MemberwiseClone();

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine up to its first yield at once; the engine resumes it in later frames.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        // The names from the root down, e.g. "Canvas/Score text".
        public string path => parent == null ? gameObject.name : parent.path + "/" + gameObject.name;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        // Follows a path of child names, inactive children included.
        public Transform Find(string childPath)
        {
            Transform found = this;
            foreach (string part in childPath.Split('/'))
                found = found?.children.FirstOrDefault(c => c.gameObject.name == part);
            return found;
        }
    }
}
