// A stand-in for the Unity engine, not the engine: the frame loop that the host runs, with time,
// input, logging and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part, for the host: it loads scene 0 with Begin, then calls Frame 60 times a
    /// second of play.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<(float due, Action action)> s_timers = new List<(float, Action)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> s_touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static Action<int> s_builder;
        internal static string[] s_scenes;
        internal static int s_pendingScene = -1;
        internal static int s_frame;

        /// <summary>
        /// Set by Application.Quit: the run ends.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// Clears what a run left, then loads scene 0; builder makes the objects of a scene by its
        /// build index, scenes names them.
        /// </summary>
        public static void Begin(string[] scenes, Action<int> builder)
        {
            foreach (GameObject o in s_objects.ToArray())
            {
                Kill(o);
            }
            s_timers.Clear();
            s_touching.Clear();
            s_frame = 0;
            quit = false;
            Input.held = new Dictionary<string, float>();
            Input.s_previous.Clear();
            Cursor.visible = true;
            Random.s_random = new System.Random(0);
            s_scenes = scenes;
            s_builder = builder;
            Load(0);
        }

        /// <summary>
        /// Takes the object out of the scene, as a prefab asset that is only instantiated.
        /// </summary>
        public static GameObject Prefab(GameObject asset)
        {
            s_objects.Remove(asset);
            foreach (Transform child in asset.transform.m_children)
            {
                Prefab(child.gameObject);
            }
            return asset;
        }

        /// <summary>
        /// One frame: Start and Update of the scripts, due invokes, coroutines and destroys, trigger
        /// messages, then a requested scene load.
        /// </summary>
        public static void Frame()
        {
            s_frame++;
            foreach (GameObject o in s_objects.ToArray())
            {
                foreach (Component component in o.m_components.ToArray())
                {
                    if (component is MonoBehaviour script && script.enabled && o.activeInHierarchy)
                    {
                        if (!script.m_started)
                        {
                            script.m_started = true;
                            Send(script, "Start");
                        }
                        Send(script, "Update");
                    }
                }
            }
            foreach ((float due, Action action) timer in s_timers.ToArray())
            {
                if (Time.time >= timer.due - 0.0001f)
                {
                    s_timers.Remove(timer);
                    timer.action();
                }
            }
            Touch();
            Input.s_previous = new HashSet<string>(Input.held.Keys);
            if (s_pendingScene >= 0)
            {
                Load(s_pendingScene);
            }
        }

        internal static void At(float delay, Action action) => s_timers.Add((Time.time + delay, action));

        /// <summary>
        /// Runs the routine to its next yield and schedules the step after it.
        /// </summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
            {
                At(routine.Current is WaitForSeconds wait ? wait.m_seconds : Time.deltaTime, () => Step(owner, routine));
            }
        }

        /// <summary>
        /// Calls a script's method by name, private ones included, if it has one.
        /// </summary>
        internal static void Send(object target, string methodName, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static void Kill(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            obj.m_destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.m_components.Remove(component);
            }
            if (obj is GameObject o)
            {
                o.m_components.ForEach(c => c.m_destroyed = true);
                foreach (Transform child in o.transform.m_children.ToArray())
                {
                    Kill(child.gameObject);
                }
                o.transform.parent?.m_children.Remove(o.transform);
                s_objects.Remove(o);
            }
        }

        /// <summary>
        /// Enabled boxes of active objects.
        /// </summary>
        internal static IEnumerable<BoxCollider2D> Boxes() =>
            s_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.OfType<BoxCollider2D>()).Where(b => b.enabled);

        /// <summary>
        /// Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D to both objects of each pair of
        /// overlapping boxes of which at least one is a trigger.
        /// </summary>
        static void Touch()
        {
            List<BoxCollider2D> boxes = Boxes().ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j]))
                    {
                        touching.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider2D, BoxCollider2D) pair in touching)
            {
                Message(pair, s_touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach ((BoxCollider2D, BoxCollider2D) pair in s_touching.Where(p => !touching.Contains(p)))
            {
                Message(pair, "OnTriggerExit2D");
            }
            s_touching = touching;
        }

        static void Message((BoxCollider2D a, BoxCollider2D b) pair, string methodName)
        {
            if (pair.a.gameObject)
            {
                pair.a.gameObject.SendMessage(methodName, pair.b);
            }
            if (pair.b.gameObject)
            {
                pair.b.gameObject.SendMessage(methodName, pair.a);
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, then builds the scene.
        /// </summary>
        static void Load(int index)
        {
            s_pendingScene = -1;
            foreach (GameObject o in s_objects.ToArray())
            {
                if (o.transform.parent == null && !o.m_kept)
                {
                    Kill(o);
                }
            }
            string kept = string.Join(", ", s_objects.Where(o => o.transform.parent == null).Select(o => o.name));
            Console.WriteLine("scene " + index + " " + s_scenes[index] + (kept == "" ? "" : " kept: " + kept));
            SceneManager.s_active = index;
            s_builder(index);
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static float time => Engine.s_frame / 60f;
    }

    /// <summary>
    /// What the host holds this frame: axes with their value, buttons and keys by name with 1.
    /// </summary>
    public static class Input
    {
        public static Dictionary<string, float> held = new Dictionary<string, float>();
        internal static HashSet<string> s_previous = new HashSet<string>();

        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => held.Keys.Any(k => !s_previous.Contains(k));

        public static float GetAxis(string axisName) => held.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !s_previous.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Editor drawing: does nothing here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => Engine.s_scenes[buildIndex];
    }

    /// <summary>
    /// A load is done at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        internal static int s_active;

        public static Scene GetActiveScene() => new Scene { buildIndex = s_active };
        public static void LoadScene(int sceneBuildIndex) => Engine.s_pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(Engine.s_scenes, sceneName));
    }
}
