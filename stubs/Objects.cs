// Stand-in for the Unity engine: objects, components, transforms and the player loop that the
// scripts in src/ rely on. Not the engine; only what the scripts call, written from their use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; } = "";

        internal virtual bool Dead => destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => original.Clone();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.doomed.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Attach((Component)Activator.CreateInstance(componentType));

        /// <summary>Finds a component by its class or by an interface it implements.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.started = false;
                behaviour.Call("Awake");
            }
            return component;
        }

        /// <summary>A copy with each component's field values and no parent.</summary>
        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)") { activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
                copy.Attach(c.Copy());
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool Dead => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>The child goes last among its new siblings.</summary>
        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int GetSiblingIndex() => parentTransform is null ? 0 : parentTransform.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentTransform is null)
                return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children)
                child.parentTransform = null;
            children.Clear();
        }
    }

    /// <summary>
    /// The host program's side of the player loop: it fills Scenes, launches one, runs a frame
    /// after each input and reads Labels and QuitRequested.
    /// </summary>
    public static class Host
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<string> Labels = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int? sceneToLoad;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Starts afresh on a scene, as the player does when it is launched.</summary>
        public static void Launch(int scene)
        {
            doomed.AddRange(objects);
            Flush();
            QuitRequested = false;
            sceneToLoad = scene;
            RunFrame();
        }

        /// <summary>
        /// Start, Update and OnGUI, then the frame's Destroys, then a requested scene load; a newly
        /// loaded scene runs its first frame too, so the host sees it as it is first shown.
        /// </summary>
        public static void RunFrame()
        {
            bool loaded;
            do
            {
                foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                foreach (MonoBehaviour behaviour in Live())
                    behaviour.Call("Update");
                Labels.Clear();
                foreach (MonoBehaviour behaviour in Live())
                    behaviour.Call("OnGUI");
                Flush();
                loaded = sceneToLoad.HasValue;
                if (loaded)
                {
                    int scene = sceneToLoad.Value;
                    sceneToLoad = null;
                    doomed.AddRange(objects.Where(o => !Root(o).kept));
                    Flush();
                    Scenes[scene]();
                    Flush();
                }
            } while (loaded && !QuitRequested);
        }

        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static GameObject Root(GameObject o)
        {
            Transform t = o.transform;
            while (t.parent is not null)
                t = t.parent;
            return t.gameObject;
        }

        static void Flush()
        {
            foreach (GameObject o in doomed.ToList())
                Kill(o);
            doomed.Clear();
        }

        static void Kill(GameObject o)
        {
            if (o.destroyed)
                return;
            o.destroyed = true;
            objects.Remove(o);
            o.transform.SetParent(null);
            foreach (Transform child in o.transform.children.ToList())
                Kill(child.gameObject);
        }
    }
}
