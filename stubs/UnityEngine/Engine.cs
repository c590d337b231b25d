// Stand-in for the Unity engine, not the engine: the frame loop and scene loading that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Builds scenes from the host's builders and runs fixed frames: due Starts, then Update on every
    /// enabled script of an active object, then the coroutines.
    /// </summary>
    public static class Engine
    {
        public const double FrameSeconds = 0.02;

        private static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static bool _building;
        private static int _pendingScene = -1;
        private static int _frame;

        public static int sceneIndex { get; private set; } = -1;

        internal static IEnumerable<GameObject> Objects => _objects;

        public static void Register(int buildIndex, Action build) => _builders[buildIndex] = build;

        /// <summary>Starts afresh, as a new run of the game does, on the scene at buildIndex.</summary>
        public static void Boot(int buildIndex)
        {
            Unload();
            Time.Reset();
            Input.Reset();
            Application.isQuitting = false;
            Load(buildIndex);
        }

        internal static void RequestLoad(int buildIndex) => _pendingScene = buildIndex;

        internal static IEnumerable<T> Active<T>() =>
            _components.Where(c => c.gameObject.activeInHierarchy).OfType<T>();

        internal static void Add(GameObject gameObject) => _objects.Add(gameObject);

        internal static void Add(Component component)
        {
            _components.Add(component);
            if (!_building && component is MonoBehaviour script)
            {
                Call(script, "Awake");
            }
        }

        public static void RunFrame()
        {
            _frame++;
            Time.Advance(FrameSeconds);
            var scripts = _components.OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => IsRunning(s) && !s.started))
            {
                script.started = true;
                if (Call(script, "Start") is IEnumerator routine)
                {
                    script.StartCoroutine(routine);
                }
            }
            foreach (var script in scripts.Where(s => IsRunning(s) && s.started))
            {
                Call(script, "Update");
            }
            foreach (var coroutine in _coroutines.ToList())
            {
                if (coroutine.frame < _frame && Time.Now(coroutine.realtime) >= coroutine.resumeAt)
                {
                    Step(coroutine);
                }
            }
            Input.EndFrame();
            if (_pendingScene >= 0)
            {
                Unload();
                Load(_pendingScene);
            }
        }

        private static bool IsRunning(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>Runs a coroutine to its next yield, and notes when it may go on.</summary>
        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                _coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = _frame;
            coroutine.realtime = coroutine.routine.Current is WaitForSecondsRealtime;
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait:
                    coroutine.resumeAt = Time.Now(false) + wait.seconds;
                    break;
                case WaitForSecondsRealtime wait:
                    coroutine.resumeAt = Time.Now(true) + wait.seconds;
                    break;
                default:
                    coroutine.resumeAt = 0;
                    break;
            }
        }

        /// <summary>Calls a script's method by name, public or not, if it has one.</summary>
        internal static object Call(MonoBehaviour script, string methodName, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(
                methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static void Load(int buildIndex)
        {
            _pendingScene = -1;
            sceneIndex = buildIndex;
            Time.timeSinceLevelLoad = 0;
            _building = true;
            _builders[buildIndex]();
            _building = false;
            // Awake runs here on every script, including those on inactive objects, whereas Unity
            // calls Awake only on scripts whose object is active.
            foreach (var script in _components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, "Awake");
            }
        }

        private static void Unload()
        {
            foreach (var script in _components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, "OnDestroy");
            }
            _objects.Clear();
            _components.Clear();
            _coroutines.Clear();
        }
    }

    public static class Time
    {
        private static double _time;
        private static double _unscaledTime;
        private static double _sinceLevelLoad;

        public static float timeScale { get; set; } = 1;

        public static float deltaTime { get; private set; }

        public static float time => (float)_time;

        internal static double Now(bool realtime) => realtime ? _unscaledTime : _time;

        public static float timeSinceLevelLoad
        {
            get => (float)_sinceLevelLoad;
            internal set => _sinceLevelLoad = value;
        }

        internal static void Advance(double seconds)
        {
            // Every frame is a fixed 0.02 seconds times timeScale, whereas Unity measures the real
            // time between frames.
            deltaTime = (float)(seconds * timeScale);
            _time += seconds * timeScale;
            _sinceLevelLoad += seconds * timeScale;
            _unscaledTime += seconds;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = _sinceLevelLoad = 0;
            timeScale = 1;
            deltaTime = 0;
        }
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host reads it and ends the run.</summary>
        public static bool isQuitting { get; internal set; }

        /// <summary>
        /// Only raises the flag, whereas Unity's Quit closes the built player.
        /// </summary>
        public static void Quit() => isQuitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);

        /// <summary>
        /// Writes to standard error just like Log, with no warning marking, whereas Unity logs this
        /// as a warning.
        /// </summary>
        public static void LogWarningFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);
    }
}
