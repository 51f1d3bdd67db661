// Stand-in for the Unity engine, written for the scripts in src/: the frame loop, coroutines, time,
// input and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: what the host calls to run the engine.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Scaled seconds may add up to a hair under a wait's end.
        private const double Epsilon = 1e-6;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
        private static double time;
        private static int frame;
        private static bool inFrame;
        private static string sceneToLoad;

        private class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double until;
            public int frame;
        }

        /// <summary>
        /// Takes an object that the host made out of the scene, as a prefab: only its copies are in it.
        /// </summary>
        public static void MakePrefab(GameObject prefab) => roots.Remove(prefab);

        /// <summary>
        /// Runs one frame of the given length: Start where due, Update, coroutines, visibility,
        /// destruction, then a scene load asked for during the frame.
        /// </summary>
        public static void Step(float seconds)
        {
            inFrame = true;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            frame++;
            Input.BeginFrame();

            List<MonoBehaviour> scripts;
            while ((scripts = Scripts()).Exists(s => !s.started && s.enabled))
            {
                foreach (MonoBehaviour script in scripts.Where(s => !s.started && s.enabled).ToList())
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.enabled && script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }

            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.frame < frame && time + Epsilon >= coroutine.until)
                {
                    Resume(coroutine);
                }
            }

            foreach (Renderer renderer in SceneObjects().SelectMany(g => g.components.OfType<Renderer>()).ToList())
            {
                bool visible = renderer.isVisible;
                if (visible && !renderer.wasVisible)
                {
                    renderer.gameObject.SendMessage("OnBecameVisible");
                }
                renderer.wasVisible = visible;
            }

            foreach (var due in destroys.Where(d => time + Epsilon >= d.time).ToList())
            {
                destroys.Remove(due);
                Remove(due.target);
            }

            inFrame = false;
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        /// <summary>
        /// Active objects of the scene, children included, in hierarchy order.
        /// </summary>
        internal static List<GameObject> SceneObjects()
        {
            var found = new List<GameObject>();
            void Add(GameObject gameObject)
            {
                if (gameObject.activeSelf)
                {
                    found.Add(gameObject);
                    gameObject.transform.children.ForEach(c => Add(c.gameObject));
                }
            }
            roots.ForEach(Add);
            return found;
        }

        private static List<MonoBehaviour> Scripts() => SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static void Call(MonoBehaviour script, string methodName) =>
            Call(script, script.GetType().GetMethod(methodName, AnyInstance, null, Type.EmptyTypes, null), null);

        internal static object Call(MonoBehaviour script, MethodInfo method, object[] arguments) =>
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
        }

        private static void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                coroutine.until = time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
                coroutine.frame = frame;
            }
            else
            {
                coroutines.Remove(coroutine);
            }
        }

        internal static void Destroy(Object target, float delay) => destroys.Add((target, time + delay));

        private static void Remove(Object target)
        {
            if (target is GameObject gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                roots.Remove(gameObject);
                MarkDestroyed(gameObject);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ForEach(c => MarkDestroyed(c.gameObject));
        }

        /// <summary>
        /// Destroys every object and builds the scene again; asked for during a frame, at its end.
        /// </summary>
        internal static void Load(string sceneName)
        {
            sceneToLoad = sceneName;
            if (!inFrame)
            {
                sceneToLoad = null;
                roots.Clear();
                coroutines.Clear();
                destroys.Clear();
                SceneManagement.SceneManager.Build(sceneName);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> pressed = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        /// <summary>
        /// Stand-in only: holds the axis at that value until it is changed.
        /// </summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>
        /// Stand-in only: the button is down during the next frame, and only then.
        /// </summary>
        public static void Press(string buttonName) => pressed.Add(buttonName);

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string activeScene;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        public static void LoadScene(string sceneName) => Engine.Load(sceneName);

        /// <summary>
        /// Stand-in only: how the host builds the scene of that name, in place of the engine's scene file.
        /// </summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        internal static void Build(string sceneName)
        {
            activeScene = sceneName;
            builders[sceneName]();
        }
    }
}
