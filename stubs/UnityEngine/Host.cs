// Stand-in for the Unity player itself (Unity engine): the small host API through which the headless
// start and the tests run frames, feed touches and keys, switch the network and read what the
// stand-ins recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Fixed unscaled seconds per frame.</summary>
        public static float FrameStep = 1f / 30f;

        static string playerPrefsFile;

        /// <summary>Application.internetReachability: reachable while true.</summary>
        public static bool Online { get; set; } = true;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>While true, new GameObjects are prefab assets: no lifecycle, not found, no Update.</summary>
        public static bool MakingPrefabs { get; set; }

        /// <summary>What the stand-ins did since the last TakeRecords() or Reset().</summary>
        public static List<string> Records { get; } = new List<string>();

        /// <summary>Errors logged (Debug.LogError) and exceptions thrown by game code during calls from the engine.</summary>
        public static List<string> Errors { get; } = new List<string>();

        public static event Action OnReset;

        /// <summary>Builders of the scenes SceneManager.LoadScene can load, by scene name.</summary>
        public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();

        public static string PlayerPrefsFile
        {
            get
            {
                if (playerPrefsFile == null)
                {
                    string fromEnvironment = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_FILE");
                    playerPrefsFile = string.IsNullOrEmpty(fromEnvironment)
                        ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt")
                        : fromEnvironment;
                }
                return playerPrefsFile;
            }
            set
            {
                playerPrefsFile = value;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>One frame: input, physics, Start, Update, coroutines, LateUpdate, destruction.</summary>
        public static void Step()
        {
            Engine.Step();
        }

        /// <summary>Steps for that many unscaled seconds (at least one frame); stops once the game quits.</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4));
            for (int i = 0; i < frames && !QuitRequested; i++)
                Engine.Step();
        }

        /// <summary>
        /// The touches Input reports from the next Step on. Afterwards they roll over as a finger
        /// would: Began and Moved become Stationary, Ended and Canceled are gone, until set again.
        /// </summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        /// <summary>GetKeyDown and GetKey answer true for this key during the next Step only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>Objects created from now until EndScene() get no Awake/OnEnable yet.</summary>
        public static void BeginScene()
        {
            Engine.building = true;
        }

        /// <summary>Awake and OnEnable for every component of the active objects, in creation order.</summary>
        public static void EndScene()
        {
            Engine.building = false;
            Engine.WakeAll();
        }

        public static void Record(string what)
        {
            Records.Add(what);
        }

        public static List<string> TakeRecords()
        {
            List<string> taken = new List<string>(Records);
            Records.Clear();
            return taken;
        }

        /// <summary>Destroys every object and prefab and clears time, input and service state. PlayerPrefs stay.</summary>
        public static void Reset()
        {
            Engine.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Screen.Reset();
            Application.targetFrameRate = -1;
            Social.Active = null;
            SceneManagement.SceneManager.Reset();
            QuitRequested = false;
            MakingPrefabs = false;
            Online = true;
            Records.Clear();
            Errors.Clear();
            if (OnReset != null)
                OnReset();
        }
    }
}
