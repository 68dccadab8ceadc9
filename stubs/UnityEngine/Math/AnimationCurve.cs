// Stand-in for the Unity engine's AnimationCurve and Keyframe: a working curve of keys with smooth
// (Hermite) segments.
namespace UnityEngine
{
    /// <summary>
    /// One key of a curve: a value at a time, with its in and out slopes.
    /// </summary>
    public struct Keyframe
    {
        /// <summary>
        /// Time of the key.
        /// </summary>
        public float time;

        /// <summary>
        /// Value at that time.
        /// </summary>
        public float value;

        /// <summary>
        /// Slope arriving at the key.
        /// </summary>
        public float inTangent;

        /// <summary>
        /// Slope leaving the key.
        /// </summary>
        public float outTangent;

        /// <summary>
        /// Makes a key with the given slopes.
        /// </summary>
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    /// <summary>
    /// A curve through keys, held flat before the first and after the last.
    /// </summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] _keys;

        /// <summary>
        /// Makes a curve through the keys (in time order).
        /// </summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = keys;
        }

        /// <summary>
        /// A curve easing from valueStart at timeStart to valueEnd at timeEnd, flat at both ends.
        /// </summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        /// <summary>
        /// The curve's value at a time (0 when it has no keys).
        /// </summary>
        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            for (int i = 1; i < _keys.Length; i++)
            {
                Keyframe a = _keys[i - 1];
                Keyframe b = _keys[i];
                if (time <= b.time)
                {
                    // Cubic Hermite segment, e.g. flat ends give 0.5 halfway.
                    float span = b.time - a.time;
                    float t = (time - a.time) / span;
                    float t2 = t * t;
                    float t3 = t2 * t;
                    return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * span * a.outTangent
                        + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * span * b.inTangent;
                }
            }
            return _keys[_keys.Length - 1].value;
        }
    }
}
