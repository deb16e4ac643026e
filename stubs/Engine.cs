// A stand-in for the Unity engine, not the engine: the host's loop (frames, colliders, the mouse, scenes)
// and the services that the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, int frame)> destroys = new List<(Object, int)>();
        internal static int frame;

        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Empties the world, as a new run of the game begins.
        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            touching.Clear();
        }

        // Mouse button 0 is down at that screen point for the next frame.
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.down = true;
        }

        // Start of new components, then the collider messages, then Update, then the destroys that are due.
        public static void Frame()
        {
            frame++;

            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }

            Collide();

            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().Where(b => b.started))
            {
                behaviour.Send("Update");
            }
            Input.down = false;

            foreach ((Object obj, int frame) due in destroys.Where(d => d.frame <= frame).ToList())
            {
                destroys.Remove(due);
                Remove(due.obj);
            }
        }

        internal static List<Component> Components()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
        }

        internal static void Load(string name)
        {
            foreach (GameObject gameObject in objects.Where(o => !o.kept).ToList())
            {
                Remove(gameObject);
            }
            scene = name;
            scenes[name]();
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;

            if (obj is GameObject gameObject)
            {
                gameObject.components.ForEach(c => c.destroyed = true);
                objects.Remove(gameObject);
            }
            else
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
        }

        // A pair of boxes that begins to overlap: OnTriggerEnter2D to both sides when either is a trigger,
        // else OnCollisionEnter2D.
        static void Collide()
        {
            List<BoxCollider2D> boxes = Components().OfType<BoxCollider2D>().ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();

            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];

                    // Unity sends these messages only when at least one of the two has a
                    // Rigidbody2D, and it pushes solid bodies apart; here any two boxes get them
                    // and nothing is moved.
                    if (a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        Send(a, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D());
                        Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D());
                    }
                }
            }
            touching = now;
        }

        static void Send(Collider2D to, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(message, argument);
            }
        }
    }

    public static class Time
    {
        // Each frame is a fixed 1/60 s.
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        internal static bool down;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is ever down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public static class Application
    {
        // A folder of the user's local application data (XDG_DATA_HOME moves it), made when first asked.
        public static string persistentDataPath =>
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Program")).FullName;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties, where
        /// Unity's JsonUtility writes public and [SerializeField] fields and no properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads at once here, where Unity's LoadScene completes in the next frame.
    /// </summary>
    public static class SceneManager
    {
        // Removes every object that DontDestroyOnLoad did not keep, then builds the scene registered under that name.
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
