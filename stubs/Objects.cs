// A stand-in for the Unity engine, not the engine: its objects, components and messages, as the scripts call them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661 // == sees a destroyed object as null; Equals stays by reference
    public class Object
    {
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            return (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;

            // MemberwiseClone shares every reference field, lists included, with the original;
            // Unity's Instantiate gives the copy its own serialized lists and arrays.
            foreach (Component component in original.components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroys.Add((obj, Engine.frame + (int)System.Math.Round(t / Time.deltaTime)));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Components().OfType<T>().ToArray();
        }
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf { get; private set; } = true;

        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        // A prefab is not live in a scene: Instantiate copies it.
        internal GameObject(string name, bool live)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });

            if (live)
            {
                Engine.objects.Add(this);
            }
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal bool started;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Instantiate's copy keeps the field values; it starts anew.
        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        // Unity finds the messages by name, private ones included.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // In world space: none of the scripts' objects that Translate turns.
        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }

    public class Camera : Behaviour
    {
        // Orthographic, size 5, on a 1920x1080 screen whose centre is on the camera.
        const float pixelsPerUnit = 1080 / (2 * 5f);

        /// <summary>
        /// The first active camera here; Unity's is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 960) / pixelsPerUnit, centre.y + (position.y - 540) / pixelsPerUnit, centre.z + position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            // Ignores scale, offset and rotation, which Unity's collider takes into account.
            return System.Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && System.Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    /// <summary>
    /// Carries nothing here; Unity's holds the other collider, the contacts and the relative
    /// velocity.
    /// </summary>
    public class Collision2D
    {
    }
}
