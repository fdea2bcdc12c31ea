// Stand-in for the Unity engine: the frame loop, coroutines, scaled time, input and scene loading,
// with the few calls that a host program makes to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames. The host registers a builder for each scene, boots one, then passes time,
    /// presses keys and clicks objects.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The unscaled length of every frame, in seconds.
        /// </summary>
        public const float frameLength = 0.02f;

        /// <summary>
        /// Scaled seconds since the host booted the game.
        /// </summary>
        public static double time { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static int activeScene;

        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        static readonly List<Routine> routines = new List<Routine>();

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wait;
        }

        public static void AddScene(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        /// <summary>
        /// Starts afresh: every object, kept ones too, and every coroutine is dropped, time and
        /// input are reset, then the scene is built and its first frame runs.
        /// </summary>
        public static void Boot(int buildIndex)
        {
            foreach (GameObject o in objects.ToArray())
            {
                DestroyNow(o);
            }
            routines.Clear();
            time = 0;
            Time.timeScale = 1;
            Application.quitRequested = false;
            Input.key = null;
            Input.mouseDown = false;
            LoadScene(buildIndex);
            Frame();
        }

        internal static void LoadScene(int buildIndex)
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                DestroyNow(o);
            }
            activeScene = buildIndex;
            builders[buildIndex]();
        }

        /// <summary>
        /// One frame: pending Awakes, pending Starts, Updates, then coroutines and delayed
        /// Destroys advance by the frame's length times Time.timeScale.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour script in Scripts(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (MonoBehaviour script in Scripts(s => s.awoken && !s.started && s.enabled))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts(s => s.started && s.enabled))
            {
                if (script && script.enabled && script.gameObject.activeInHierarchy)
                {
                    Send(script, "Update");
                }
            }
            double step = frameLength * Time.timeScale;
            foreach (Routine routine in routines.ToArray())
            {
                routine.wait -= step;
                if (routine.wait <= 1e-6)
                {
                    Step(routine);
                }
            }
            time += step;
        }

        /// <summary>
        /// Runs frames until the given unscaled seconds have passed.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameLength); i > 0 && !Application.quitRequested; i--)
            {
                Frame();
            }
        }

        public static void PressKey(string key)
        {
            Input.key = key;
            Frame();
            Input.key = null;
        }

        /// <summary>
        /// Clicks the live object of that name that is active in the hierarchy: a Button runs its
        /// onClick if it is interactable, anything else gets a mouse-down at its position. Either
        /// way one frame runs. False when no such object is shown.
        /// </summary>
        public static bool Click(string name)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                return false;
            }
            UI.Button button = target.GetComponent<UI.Button>();
            if (button != null)
            {
                if (button.interactable)
                {
                    button.onClick.Invoke();
                }
                Frame();
                return true;
            }
            Input.mousePosition = target.transform.position;
            Input.mouseDown = true;
            Frame();
            Input.mouseDown = false;
            return true;
        }

        static List<MonoBehaviour> Scripts(Func<MonoBehaviour, bool> pending)
        {
            return objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(s => s && pending(s)).ToList();
        }

        /// <summary>
        /// Calls the script's message method, public or not, if it has one. Like the engine, an
        /// exception is logged and the frame goes on.
        /// </summary>
        static void Send(MonoBehaviour script, string message)
        {
            Type type = script.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(routine => ReferenceEquals(routine.owner, owner));
        }

        /// <summary>
        /// Runs the coroutine to its next yield, unless its behaviour or object is gone.
        /// </summary>
        static void Step(Routine routine)
        {
            bool more = false;
            try
            {
                more = (routine.owner is null || routine.owner) && routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current is WaitForSeconds delay ? delay.seconds : 0;
        }

        internal static IEnumerator DestroyAfter(Object target, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            DestroyNow(target);
        }

        /// <summary>
        /// A GameObject goes with its components and children; a component goes alone.
        /// </summary>
        static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            target.destroyed = true;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)target;
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.destroyed = true;
            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// 0 stalls every coroutine wait and delayed Destroy; Updates still run.
        /// </summary>
        public static float timeScale = 1;
    }

    /// <summary>
    /// A key or mouse press that the host makes lasts one frame.
    /// </summary>
    public static class Input
    {
        internal static string key;

        internal static bool mouseDown;

        public static Vector3 mousePosition;

        public static bool GetKeyDown(string name)
        {
            return key == name;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host stops on it.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>
    /// Logs go to standard error, so standard output stays the screen.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Destroys every object but those under a DontDestroyOnLoad root and builds the scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
