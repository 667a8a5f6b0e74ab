// Stand-in for the Unity engine: scene objects, their components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Takes effect at the end of the frame; until then the object is left out of updates and collisions.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                g.destroyed = true;
                foreach (Transform child in g.transform) Destroy(child.gameObject);
            }
            if (obj is Component c) c.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.Find(c => c is T && !c.destroyed) as T;

        // Calls the named method, private too, on each MonoBehaviour, enabled or not.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script takes is dropped silently, where Unity's default requires a
            // receiver and logs an error.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool destroyed;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => System.Console.WriteLine(message);

        internal void Call(string methodName, object value)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    // Positions are world positions; moving a transform moves its children with it.
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Vector3 _position;
        public Transform parent { get; private set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 position
        {
            get => _position;
            set
            {
                Vector3 d = value - _position;
                _position = value;
                foreach (Transform c in children) c.position += d;
            }
        }

        public void SetParent(Transform p)
        {
            parent = p;
            // The old parent keeps this transform in its list of children, unlike Unity, which
            // removes it.
            p.children.Add(this);
        }

        /// <summary>
        /// Children are not turned or moved with this rotation, as they would be in Unity.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
        public Transform Find(string n) => children.Find(c => c.name == n);
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }
}
