namespace VelraVel.Common.Runtime.Utils
{
    /// <summary>
    /// Small helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Wraps an index into 0..count-1, e.g. -1 gives count-1 and count gives 0.
        /// </summary>
        public static int WrapIndex(int index, int count)
        {
            return (index % count + count) % count;
        }
    }
}
