// Stand-in for the Unity engine's renderer, materials, textures, meshes, cameras and animators:
// plain, draws and animates nothing; it keeps the values the game's scripts set so they can be read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Draws an object with its materials (one blank material unless set).
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        private bool _enabled = true;

        [SerializeField]
        private Material[] _materials;

        /// <summary>
        /// Whether it draws.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Its materials.
        /// </summary>
        public Material[] materials
        {
            get { return _materials ?? (_materials = new[] { new Material { name = name } }); }
            set { _materials = value; }
        }
    }

    /// <summary>
    /// A blank texture (art is a placeholder here).
    /// </summary>
    public class Texture : Object
    {
        internal Texture()
        {
        }
    }

    /// <summary>
    /// Surface settings: a main texture and texture offsets.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        internal Material()
        {
        }

        /// <summary>
        /// The main texture.
        /// </summary>
        public Texture mainTexture { get; set; }

        /// <summary>
        /// Sets the offset of the named texture.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }

        /// <summary>
        /// The offset of the named texture (zero if never set).
        /// </summary>
        public Vector2 GetTextureOffset(string name)
        {
            return _offsets.TryGetValue(name, out var value) ? value : Vector2.zero;
        }
    }

    /// <summary>
    /// Mesh data.
    /// </summary>
    public class Mesh : Object
    {
        /// <summary>
        /// Vertex positions.
        /// </summary>
        public Vector3[] vertices { get; set; }

        /// <summary>
        /// Texture coordinates.
        /// </summary>
        public Vector2[] uv { get; set; }

        /// <summary>
        /// Vertex colours.
        /// </summary>
        public Color32[] colors32 { get; set; }
    }

    /// <summary>
    /// A camera; it renders nothing.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Bit mask of the layers it draws (all by default).
        /// </summary>
        public int cullingMask { get; set; } = -1;
    }

    /// <summary>
    /// An animator; it keeps its parameters and logs the states it is told to play.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <summary>
        /// Sets a bool parameter.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// A bool parameter (false if never set).
        /// </summary>
        public bool GetBool(string name)
        {
            return _parameters.TryGetValue(name, out var value) && value is bool flag && flag;
        }

        /// <summary>
        /// Plays the named state.
        /// </summary>
        public void Play(string stateName)
        {
            Debug.Log("Animator: " + name + " plays " + stateName);
        }
    }
}
