// Stand-in for UnityEngine's Application, Screen, SystemInfo and Debug (Unity engine): an Android
// phone of 720x1280 at 320 dpi whose network the host switches; Quit ends the host's loop; the log
// is silent except errors (stderr, and Host.Errors).
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>Whether the service stand-ins (ads, sign-in, purchases) find the network up.</summary>
        internal static bool Reachable
        {
            get { return internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>OnApplicationQuit on the active behaviours, then Host.QuitRequested.</summary>
        public static void Quit()
        {
            Engine.Quit();
            Host.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;

        public static float dpi
        {
            get { return 320f; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            width = 720;
            height = 1280;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Headless Phone"; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
        }

        public static void LogError(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Host.Errors.Add(text);
            Console.Error.WriteLine(text);
        }
    }
}
