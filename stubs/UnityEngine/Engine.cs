// A plain stand-in for the Unity engine: keys, frames, quitting, the log, assets and the scene.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();

        /// <summary>Called by the host at the start of each frame with the keys held in it.</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys)
        {
            Time.frameCount++;
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    }

    public static class Time
    {
        /// <summary>Frames begun so far; each Input.SetKeys begins one.</summary>
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>An asset named path when a file of that name lies in Resources/ beside the program, else null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0;
            return found ? new T { name = path } : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>There are no scene files: every scene loads as an empty world, which the host fills.</summary>
        public static void LoadScene(string sceneName)
        {
            GameObject.world.Clear();
            // No key held in the last scene counts as held before the first frame of this one.
            Input.SetKeys(new KeyCode[0]);
            Input.SetKeys(new KeyCode[0]);
        }
    }
}
