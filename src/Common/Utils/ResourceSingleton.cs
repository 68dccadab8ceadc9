using System.Reflection;
using UnityEngine;
using VelraVel.Common.Runtime.Attributes;

namespace VelraVel.Common.Runtime.Utils
{
    /// <summary>
    /// An asset loaded once from the Resources folder that its [ResourceSingleton] attribute names.
    /// </summary>
    public abstract class ResourceSingleton<T> : ScriptableObject where T : ResourceSingleton<T>
    {
        private const string ResourcesFolder = "Assets/Resources/";

        private static T _instance;

        /// <summary>
        /// The asset at Resources path "&lt;attribute path without Assets/Resources/&gt;/&lt;type name&gt;".
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    var folder = typeof(T).GetCustomAttribute<ResourceSingletonAttribute>().Path;
                    if (folder.StartsWith(ResourcesFolder))
                    {
                        folder = folder.Substring(ResourcesFolder.Length);
                    }

                    _instance = Resources.Load<T>(folder + "/" + typeof(T).Name);
                }

                return _instance;
            }
        }
    }
}
