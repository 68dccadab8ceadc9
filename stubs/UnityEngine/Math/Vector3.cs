// Stand-in for the Unity engine's Vector3: a working 3D vector with only the members the game and
// the engine stand-in use.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 3D vector (left-handed world: x right, y up, z forward).
    /// </summary>
    public struct Vector3
    {
        /// <summary>
        /// X component.
        /// </summary>
        public float x;

        /// <summary>
        /// Y component.
        /// </summary>
        public float y;

        /// <summary>
        /// Z component.
        /// </summary>
        public float z;

        /// <summary>
        /// Makes a vector from its components.
        /// </summary>
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// (0, 0, 0).
        /// </summary>
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        /// <summary>
        /// (1, 1, 1).
        /// </summary>
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        /// <summary>
        /// (0, 0, 1).
        /// </summary>
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        /// <summary>
        /// (0, 1, 0).
        /// </summary>
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

        /// <summary>
        /// (1, 0, 0).
        /// </summary>
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        /// <summary>
        /// Length of the vector.
        /// </summary>
        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>
        /// The vector with length 1, or zero when it is too short to normalize.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                float length = magnitude;
                return length > 1e-5f ? this / length : zero;
            }
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>
        /// Cross product.
        /// </summary>
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// Squared length.
        /// </summary>
        public static float SqrMagnitude(Vector3 v)
        {
            return Dot(v, v);
        }

        /// <summary>
        /// Distance between two points.
        /// </summary>
        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>
        /// Component-wise product.
        /// </summary>
        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>
        /// Linear interpolation, t clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        /// <summary>
        /// Moves current towards target by at most maxDistanceDelta, never past it.
        /// </summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 delta = target - current;
            float distance = delta.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f)
            {
                return target;
            }
            return current + delta / distance * maxDistanceDelta;
        }

        /// <summary>
        /// Component-wise sum.
        /// </summary>
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        /// <summary>
        /// Component-wise difference.
        /// </summary>
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        /// <summary>
        /// Negation.
        /// </summary>
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }

        /// <summary>
        /// Scales the vector.
        /// </summary>
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>
        /// Scales the vector.
        /// </summary>
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        /// <summary>
        /// Divides each component.
        /// </summary>
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>
        /// True when the two are closer than 1e-5.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return SqrMagnitude(a - b) < 1e-10f; }

        /// <summary>
        /// Opposite of ==.
        /// </summary>
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return other is Vector3 v && x == v.x && y == v.y && z == v.z;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }
    }
}
