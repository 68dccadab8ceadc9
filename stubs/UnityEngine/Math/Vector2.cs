// Stand-in for the Unity engine's Vector2: a working 2D vector with only the members the game's
// scripts use.
namespace UnityEngine
{
    /// <summary>
    /// A 2D vector (fields only, so it serializes as {"x":..,"y":..}).
    /// </summary>
    public struct Vector2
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
        /// Makes a vector from its components.
        /// </summary>
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// (0, 0).
        /// </summary>
        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        /// <summary>
        /// Component-wise sum.
        /// </summary>
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        /// <summary>
        /// Scales the vector.
        /// </summary>
        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        /// <summary>
        /// Drops z.
        /// </summary>
        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Adds z = 0.
        /// </summary>
        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }
    }
}
