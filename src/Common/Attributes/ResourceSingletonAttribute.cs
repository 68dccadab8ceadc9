using System;

namespace VelraVel.Common.Runtime.Attributes
{
    /// <summary>
    /// Names the project folder of a ResourceSingleton's asset, e.g. "Assets/Resources/Settings".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ResourceSingletonAttribute : Attribute
    {
        /// <summary>
        /// createIfMissing is an editor option (make the asset when absent); the runtime ignores it.
        /// </summary>
        public ResourceSingletonAttribute(string path, bool createIfMissing = true)
        {
            Path = path;
        }

        /// <summary>
        /// The asset's folder in the project.
        /// </summary>
        public string Path { get; private set; }
    }
}
