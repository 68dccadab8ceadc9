using System;
using UnityEngine;

namespace VelraVel.Common.Runtime.Data
{
    /// <summary>
    /// A scene reference in the data: its name and build index.
    /// </summary>
    [Serializable]
    public class SceneField
    {
        [SerializeField] private string _sceneName;
        [SerializeField] private int _buildIndex;

        /// <summary>
        /// The scene's build index.
        /// </summary>
        public static implicit operator int(SceneField sceneField)
        {
            return sceneField._buildIndex;
        }
    }
}
