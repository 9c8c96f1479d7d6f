// Stand-in for the Unity engine: the player loop, coroutines and scene loading, with the few
// members a host program uses to register scenes, set input and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static string sceneToLoad;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int frame;
        private static int framesSinceLoad;

        /// <summary>
        /// build creates the scene's objects with their fields set; they wake once it returns.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// An object outside the scene, to be cloned with Instantiate. It gets no messages.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// Input for the next frame only.
        /// </summary>
        public static void SetInput(Vector2 scroll, KeyCode key)
        {
            Input.mouseScrollDelta = scroll;
            Input.keyDown = key;
        }

        public static void Frame()
        {
            frame++;
            framesSinceLoad++;
            // Every frame adds exactly 0.02 s to the clock, unlike Unity, where timeSinceLevelLoad
            // follows the real time between frames.
            Time.timeSinceLevelLoad = framesSinceLoad * 0.02f;

            AwakeAll();
            List<MonoBehaviour> starting;
            while ((starting = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in starting)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }

            // FixedUpdate runs exactly once per frame here, whereas Unity runs it as often as its
            // fixed timestep requires, which can be zero or several times in one frame.
            SendAll("FixedUpdate");
            SendAll("Update");
            // yield null waits for the next frame, WaitForSeconds for the game clock.
            Resume(r => r.body.Current is WaitForSeconds ? Time.timeSinceLevelLoad >= r.until : r.body.Current == null && r.frame < frame);
            SendAll("LateUpdate");
            Resume(r => r.body.Current is WaitForEndOfFrame);

            foreach (GameObject gameObject in toDestroy) Remove(gameObject);
            toDestroy.Clear();
            if (sceneToLoad != null) Load();
            SetInput(Vector2.zero, KeyCode.None);
        }

        internal static void AwakeAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Load()
        {
            foreach (GameObject gameObject in objects) gameObject.destroyed = true;
            objects.Clear();
            routines.Clear();
            framesSinceLoad = 0;
            Time.timeSinceLevelLoad = 0;

            string name = sceneToLoad;
            sceneToLoad = null;
            scenes[name]();
            AwakeAll();
        }

        private static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            for (int i = gameObject.transform.childCount - 1; i >= 0; i--) Remove(gameObject.transform.GetChild(i).gameObject);
            gameObject.transform.parent = null;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b.enabled)) Send(behaviour, message);
        }

        /// <summary>
        /// Calls the message on the most derived class that declares it, private or not.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message)
        {
            if (behaviour.gameObject.destroyed || !behaviour.gameObject.activeInHierarchy) return;

            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }

            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.gameObject.destroyed) routines.Remove(routine);
                else if (routines.Contains(routine) && ready(routine)) Step(routine);
            }
        }

        private static void Step(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Debug.LogException(e);
                return;
            }

            routine.frame = frame;
            if (routine.body.Current is WaitForSeconds wait) routine.until = Time.timeSinceLevelLoad + wait.seconds;
        }
    }

    public static class Time
    {
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode keyDown;

        public static Vector2 mouseScrollDelta { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == keyDown;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class LayerMask
    {
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Environment", "Inventory", "Minimap" };

        public static int NameToLayer(string layerName)
        {
            // Layer numbers come from this fixed list, whereas Unity takes them from the layer
            // names set in the project.
            return Array.IndexOf(layers, layerName);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The whole scene is replaced at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.sceneToLoad = sceneName;
        }
    }
}
