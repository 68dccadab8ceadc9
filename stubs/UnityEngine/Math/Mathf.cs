// Stand-in for the Unity engine's Mathf and Random: working float maths (with a real gradient
// noise) for the game's scripts.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float maths helpers.
    /// </summary>
    public static class Mathf
    {
        /// <summary>
        /// Degrees to radians factor.
        /// </summary>
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        /// <summary>
        /// Radians to degrees factor.
        /// </summary>
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        private static readonly int[] _permutation = MakePermutation();

        /// <summary>
        /// Cosine of an angle in radians.
        /// </summary>
        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        /// <summary>
        /// The smaller of two values.
        /// </summary>
        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        /// <summary>
        /// The largest of the values (0 when there are none).
        /// </summary>
        public static float Max(params float[] values)
        {
            float max = values.Length > 0 ? values[0] : 0f;
            foreach (float value in values)
            {
                max = value > max ? value : max;
            }
            return max;
        }

        /// <summary>
        /// Value held within min..max.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        /// <summary>
        /// Value held within 0..1.
        /// </summary>
        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        /// <summary>
        /// Linear interpolation, t clamped to 0..1.
        /// </summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>
        /// Interpolates angles in degrees along the shorter way round, t clamped to 0..1.
        /// </summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = (b - a) % 360f;
            delta = delta < 0f ? delta + 360f : delta;
            return a + (delta > 180f ? delta - 360f : delta) * Clamp01(t);
        }

        /// <summary>
        /// 2D gradient noise: smooth, repeatable, roughly 0..1; equal inputs give equal outputs.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            int ix = (int)Math.Floor(x);
            int iy = (int)Math.Floor(y);
            float fx = x - ix;
            float fy = y - iy;
            float u = Fade(fx);
            float v = Fade(fy);
            float bottom = Lerp(Gradient(ix, iy, fx, fy), Gradient(ix + 1, iy, fx - 1f, fy), u);
            float top = Lerp(Gradient(ix, iy + 1, fx, fy - 1f), Gradient(ix + 1, iy + 1, fx - 1f, fy - 1f), u);
            // The noise lies within +-sqrt(1/2); map it onto 0..1.
            return Clamp01(0.5f + Lerp(bottom, top, v) * 0.7071f);
        }

        private static float Fade(float t)
        {
            return t * t * t * (t * (t * 6f - 15f) + 10f);
        }

        private static float Gradient(int ix, int iy, float dx, float dy)
        {
            // One of eight unit directions per lattice corner, chosen by hashing the corner.
            int hash = _permutation[(_permutation[ix & 255] + iy) & 255] & 7;
            double angle = hash * Math.PI / 4.0;
            return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
        }

        private static int[] MakePermutation()
        {
            int[] table = new int[256];
            for (int i = 0; i < table.Length; i++)
            {
                table[i] = i;
            }
            System.Random shuffle = new System.Random(1234);
            for (int i = table.Length - 1; i > 0; i--)
            {
                int j = shuffle.Next(i + 1);
                (table[i], table[j]) = (table[j], table[i]);
            }
            return table;
        }
    }

    /// <summary>
    /// Random numbers (a fixed seed, so runs repeat).
    /// </summary>
    public static class Random
    {
        private static readonly System.Random _random = new System.Random(0);

        /// <summary>
        /// A random float between min and max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)_random.NextDouble();
        }
    }
}
