// Stand-in for the Unity engine's Color and Color32: plain colour values, as the game's scripts use
// them.
namespace UnityEngine
{
    /// <summary>
    /// An RGBA colour with components in 0..1.
    /// </summary>
    public struct Color
    {
        /// <summary>
        /// Red.
        /// </summary>
        public float r;

        /// <summary>
        /// Green.
        /// </summary>
        public float g;

        /// <summary>
        /// Blue.
        /// </summary>
        public float b;

        /// <summary>
        /// Alpha.
        /// </summary>
        public float a;

        /// <summary>
        /// Makes a colour from its components.
        /// </summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>
    /// An RGBA colour with byte components, as meshes store per vertex.
    /// </summary>
    public struct Color32
    {
        /// <summary>
        /// Red.
        /// </summary>
        public byte r;

        /// <summary>
        /// Green.
        /// </summary>
        public byte g;

        /// <summary>
        /// Blue.
        /// </summary>
        public byte b;

        /// <summary>
        /// Alpha.
        /// </summary>
        public byte a;

        /// <summary>
        /// Makes a colour from its components.
        /// </summary>
        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
