// Stand-in for the Unity engine: the frame loop that Unity runs, with Time, Input, Cursor, Debug,
// Application and SceneManager. Engine.RunFrame and SceneManager.Register are for the host alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines =
            new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        internal static bool loading;
        private static float fixedTime;

        public static bool Quitting { get; internal set; }

        /// <summary>One frame with these keys held and the mouse moved by mouseX, mouseY.</summary>
        public static void RunFrame(float mouseX = 0, float mouseY = 0, params KeyCode[] held)
        {
            Input.NextFrame(mouseX, mouseY, held);
            Time.frameCount++;
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (var behaviour in Live<MonoBehaviour>()) Send(behaviour, "FixedUpdate");
                Physics.Step();
            }
            foreach (var behaviour in Live<MonoBehaviour>()) Send(behaviour, "Update");
            foreach (var entry in coroutines.ToList())
                if (entry.owner.destroyed || !entry.routine.MoveNext()) coroutines.Remove(entry);
            foreach (var behaviour in Live<MonoBehaviour>()) Send(behaviour, "LateUpdate");
            foreach (var obj in destroyQueue.ToList()) Remove(obj);
            destroyQueue.Clear();
            if (sceneToLoad != null) Load();
        }

        // Enabled scripts on active objects, as a copy, since scripts change the list.
        private static List<T> Live<T>() where T : Behaviour =>
            components.OfType<T>().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToList();

        /// <summary>Calls a script's message by name, private or public; an exception is logged, as Unity does.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || target.destroyed) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        private static void Remove(Object obj)
        {
            // Objects are removed without sending OnDestroy, which Unity would send.
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList()) Remove(child.gameObject);
                foreach (var component in gameObject.components) Remove(component);
            }
            else if (obj is Component component) components.Remove(component);
            obj.destroyed = true;
        }

        private static void Load()
        {
            // Unloading the old scene sends no OnDisable or OnDestroy to its scripts, unlike
            // Unity.
            foreach (var component in components) component.destroyed = component.gameObject.destroyed = true;
            components.Clear();
            coroutines.Clear();
            Physics.contacts.Clear();
            var build = scenes[sceneToLoad];
            sceneToLoad = null;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var component in components.ToList()) Send(component, "Awake");
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Unity measures each frame from the clock. Here every frame is 0.02 s times timeScale, so
        /// at scale 1 exactly one fixed step runs per frame, and at 0 none runs.
        /// </summary>
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        /// <summary>Every frame is 0.02 s long, scaled by timeScale.</summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode
    {
        None, W, A, S, D, F, Q, Return, Space, Escape, LeftShift, Alpha1,
        UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        private static float mouseX, mouseY;

        internal static void NextFrame(float x, float y, KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
            mouseX = x;
            mouseY = y;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // Each key pair gives -1, 0 or 1 at once, with no smoothing. The letter and arrow
                // pairs add up, so D with RightArrow gives 2, unlike Unity's smoothed axis.
                case "Horizontal": return Axis(KeyCode.D, KeyCode.A) + Axis(KeyCode.RightArrow, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.S) + Axis(KeyCode.UpArrow, KeyCode.DownArrow);
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        private static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quitting = true;
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>There is no renderer: nothing is drawn.</summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>For the host: how the scene of this name is built.</summary>
        public static void Register(string sceneName, System.Action build) => Engine.scenes[sceneName] = build;

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Engine.scenes.ContainsKey(sceneName))
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else Engine.sceneToLoad = sceneName;
        }
    }
}
