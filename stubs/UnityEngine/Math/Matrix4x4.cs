// Stand-in for the Unity engine's Matrix4x4: only the affine part (translation, rotation, scale)
// the game's scripts use.
namespace UnityEngine
{
    /// <summary>
    /// An affine transform matrix, kept as its three axis columns and its translation.
    /// </summary>
    public struct Matrix4x4
    {
        private Vector3 _column0;
        private Vector3 _column1;
        private Vector3 _column2;
        private Vector3 _translation;

        /// <summary>
        /// Scales, then rotates, then translates.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 m;
            m._column0 = q * new Vector3(s.x, 0f, 0f);
            m._column1 = q * new Vector3(0f, s.y, 0f);
            m._column2 = q * new Vector3(0f, 0f, s.z);
            m._translation = pos;
            return m;
        }

        /// <summary>
        /// Transforms a point by the matrix (no projection).
        /// </summary>
        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            return _column0 * point.x + _column1 * point.y + _column2 * point.z + _translation;
        }
    }
}
