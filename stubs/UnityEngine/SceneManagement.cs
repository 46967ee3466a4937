// Stand-in for UnityEngine.SceneManagement (Unity engine): no scene files exist, so loading a scene
// records its name ("scene <name>") and, at the end of the frame, runs the builder the host
// registered under that name in Host.Scenes (none: nothing is loaded).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        static readonly List<string> pending = new List<string>();

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Host.Record("scene " + sceneName);
            pending.Add(sceneName);
        }

        internal static void LoadPending()
        {
            while (pending.Count > 0)
            {
                string name = pending[0];
                pending.RemoveAt(0);
                Action build;
                if (Host.Scenes.TryGetValue(name, out build))
                    build();
            }
        }

        internal static void Reset()
        {
            pending.Clear();
        }
    }
}
