// Stand-in for the Unity engine: the frame loop, time, input, quitting and scene loading, driven by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame: Awake, Start, Update, then each coroutine's step, on active scene objects.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
            {
                behaviour.Call("Update");
            }
            foreach (MonoBehaviour behaviour in Live())
            {
                behaviour.StepCoroutines();
            }
            Input.ClearFrame();
        }

        // Each behaviour is checked as it comes, since scripts destroy and hide objects mid-frame.
        static IEnumerable<MonoBehaviour> Live()
        {
            return GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(b => !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy);
        }

        // Empties the scene, kept objects and prefabs too, and the input: a fresh start for the host.
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.all.ToList())
            {
                Object.Destroy(gameObject);
            }
            Input.axes.Clear();
            Input.heldButtons.Clear();
            Input.ClearFrame();
            Application.quitRequested = false;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static int frameCount;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    // Set by the host: axes and held buttons stay until changed; what was pressed or released lasts one frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> heldButtons = new HashSet<string>();
        public static readonly HashSet<string> pressedButtons = new HashSet<string>();
        public static readonly HashSet<string> releasedButtons = new HashSet<string>();
        public static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => heldButtons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => pressedButtons.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => releasedButtons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => pressedKeys.Contains(key);

        internal static void ClearFrame()
        {
            pressedButtons.Clear();
            releasedButtons.Clear();
            pressedKeys.Clear();
        }
    }

    public static class Application
    {
        // For the host, which ends its run once the game asks to quit.
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's builders, by scene name: scenes are built in code, not loaded from files.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // Destroys every scene object not kept by DontDestroyOnLoad, then builds the named scene.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject gameObject in GameObject.all.Where(g => g.transform.parent is null && g.inScene && !g.kept).ToList())
            {
                Object.Destroy(gameObject);
            }
            builders[sceneName]();
        }
    }
}
