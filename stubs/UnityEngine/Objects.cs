// A plain stand-in for the Unity engine, not the engine: game objects, components, transforms and
// behaviours, with Unity's rules for activation, Awake and coroutines. Only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        string objectName;

        public Object() { }
        public Object(string name) { objectName = name; }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Returns the bare name, unlike Unity, whose Object.ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() { return name; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute {
        public readonly System.Type type;
        public RequireComponent(System.Type type) { this.type = type; }
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : base(name) {
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (value == active) {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            EngineLoop.Moved(this, was);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(System.Type type) {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(required.type) == null) {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            components.Add(component);
            if (component is MonoBehaviour behaviour) {
                EngineLoop.Register(behaviour);
                if (activeInHierarchy) {
                    EngineLoop.Awaken(this);
                }
            }
            return component;
        }

        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(System.Type type) {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>Only objects active in the hierarchy are found, at any depth.</summary>
        public static GameObject Find(string name) {
            return EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; private set; }

        internal virtual void Attach(GameObject owner) { gameObject = owner; }

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Each transform keeps its own position, so moving a parent leaves its children where they
        /// are. In Unity, position is in world space and a child moves with its parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Children keep the order they were added in.</summary>
        public Transform parent {
            get { return parentTransform; }
            set {
                bool was = gameObject.activeInHierarchy;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                EngineLoop.Moved(gameObject, was);
            }
        }

        /// <summary>A direct child by name, inactive ones too.</summary>
        public Transform Find(string name) {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class MonoBehaviour : Component {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            return EngineLoop.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) {
            if (!gameObject.activeInHierarchy) {
                return EngineLoop.StartRoutine(this, null, methodName);
            }
            IEnumerator routine = (IEnumerator)EngineLoop.FindMethod(GetType(), methodName).Invoke(this, null);
            return EngineLoop.StartRoutine(this, routine, methodName);
        }

        /// <summary>Stops the coroutines this behaviour started by that name.</summary>
        public void StopCoroutine(string methodName) { EngineLoop.StopByName(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool ended;
        internal bool stopped;
        internal int frame;
        internal float until;
        internal Coroutine waitingOn;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }
}
