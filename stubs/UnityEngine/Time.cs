// Stand-in for UnityEngine's Time (Unity engine): driven by the host's fixed frame step, never by
// the wall clock. Scaled time stands still while timeScale is 0.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static double scaledTime;
        static double realTime;
        static float delta;
        static float unscaledDelta;
        static float scale = 1f;

        /// <summary>Unity's default physics step, over which a force acts.</summary>
        internal const float FixedStep = 0.02f;

        public static float deltaTime { get { return delta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float smoothDeltaTime { get { return delta; } }
        internal static double timeAsDouble { get { return scaledTime; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float step)
        {
            unscaledDelta = step;
            delta = step * scale;
            realTime += step;
            scaledTime += delta;
        }

        internal static void Reset()
        {
            scaledTime = 0;
            realTime = 0;
            delta = 0f;
            unscaledDelta = 0f;
            scale = 1f;
        }
    }
}
