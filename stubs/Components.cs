// Stand-in for the Unity engine: the camera, animator, audio and UI components that the scripts
// use, with UnityEngine.UI, UnityEngine.Events and UnityEngine.Audio. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(
            c => !c.destroyed && c.enabled && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy);
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> values = new Dictionary<int, float>();

        /// <summary>
        /// string.GetHashCode changes from one process to the next in .NET, so the ids differ
        /// between runs, unlike Unity's fixed hash.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        public void SetFloat(int id, float value) => values[id] = value;

        /// <summary>Moves the value toward its target by deltaTime / dampTime of the way.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            values[id] = dampTime <= 0 ? value : Mathf.Lerp(current, value, deltaTime / dampTime);
        }

        public float GetFloat(int id) => values.TryGetValue(id, out float value) ? value : 0f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        private bool paused;

        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Scrollbar : Behaviour
    {
        private float current;

        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        /// <summary>From 0 to 1; a new value calls the listeners.</summary>
        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToList()) listener(arg0);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        /// <summary>
        /// This accepts and stores any name and always returns true. Unity's mixer returns false
        /// for a parameter it does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}
