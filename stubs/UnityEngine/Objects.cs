// A plain stand-in for the Unity engine: objects and their components. No physics and no
// rendering: a body only holds its velocity and a renderer its sprite and colour; the host reports
// contacts and calls the engine's messages with SendMessage.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> world = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            world.Add(this);
        }

        /// <summary>
        /// Unity's Find skips inactive objects and accepts hierarchy paths such as Parent/Child;
        /// this stub only compares names and returns the first object created with that name.
        /// </summary>
        public static GameObject Find(string name) => world.FirstOrDefault(o => o.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName) => Send(methodName);

        public void SendMessage(string methodName, object value) => Send(methodName, value);

        void Send(string methodName, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                var method = behaviour.GetType().GetMethods(flags)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        /// <summary>
        /// Setting parent only stores it here; in Unity a child's position then follows its parent,
        /// here it never does.
        /// </summary>
        public Transform parent { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject other) => gameObject = other;
    }
}
