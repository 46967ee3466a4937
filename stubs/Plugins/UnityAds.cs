// Stand-in for the video ads service (UnityEngine.Advertisements). No service is called: it
// initialises while the network is up, a placement is ready while initialised and online, and a
// shown video is recorded with Host.Record ("unityads ...") and reported finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        static Advertisement()
        {
            Host.OnReset += () => initialized = false;
        }

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId)
        {
            if (initialized || !Application.Reachable)
                return;
            initialized = true;
            Host.Record("unityads init");
        }

        public static bool IsReady(string placementId)
        {
            return initialized && Application.Reachable;
        }

        /// <summary>
        /// Plays the placement's video to its end (Finished), or fails when it is not ready.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Host.Record("unityads show " + placementId + " " + result.ToString().ToLowerInvariant());
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
