// Stand-in for UnityEngine's Time: game time that scales with timeScale and unscaled time, in frames of 1/60 s.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;
        internal const float FixedStep = 0.02f;
        internal static double now, unscaledNow;
        internal static bool inFixed;
        static float scale = 1f;

        public static float time => (float)now;

        public static float unscaledTime => (float)unscaledNow;

        // Inside FixedUpdate this is the fixed step, as in the engine.
        public static float deltaTime => inFixed ? FixedStep : FrameStep * scale;

        public static float unscaledDeltaTime => FrameStep;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance()
        {
            now += scale / 60.0;
            unscaledNow += 1.0 / 60.0;
        }

        internal static void Reset()
        {
            now = 0;
            unscaledNow = 0;
            scale = 1f;
            inFixed = false;
        }
    }
}
