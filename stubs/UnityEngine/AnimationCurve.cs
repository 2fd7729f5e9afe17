// Stand-in for UnityEngine's AnimationCurve and Keyframe: keys in time order, evaluated straight between them.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Values lie on a straight line between the two keys around time, while Unity's curve blends
    /// along each key's tangents instead.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        Keyframe[] frames = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])frames.Clone();
            set => frames = value.OrderBy(k => k.time).ToArray();
        }

        public int length => frames.Length;

        public float Evaluate(float time)
        {
            if (frames.Length == 0)
            {
                return 0f;
            }
            if (time <= frames[0].time)
            {
                return frames[0].value;
            }
            for (int i = 1; i < frames.Length; i++)
            {
                Keyframe a = frames[i - 1], b = frames[i];
                if (time <= b.time)
                {
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return frames[frames.Length - 1].value;
        }
    }
}
