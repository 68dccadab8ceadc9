// Stand-in for the Unity engine's script attributes: plain markers. SerializeField and
// RuntimeInitializeOnLoadMethod are read by this engine; the others are editor hints.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Serializes a non-public field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Editor hint: hides a field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Editor hint: a heading above a field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// Marks the target.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Editor hint: a field's tooltip.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// Marks the target.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    /// <summary>
    /// Editor hint: a number field's range.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Marks the target.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// Editor hint: a menu entry creating the asset.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        /// <summary>
        /// Default file name of a new asset.
        /// </summary>
        public string fileName { get; set; }
    }

    /// <summary>
    /// Editor hint: the component needs another on its object (the host adds both).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Marks the target.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    /// <summary>
    /// When a [RuntimeInitializeOnLoadMethod] method runs.
    /// </summary>
    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad = 1
    }

    /// <summary>
    /// A static method that EngineHost.Boot calls once, before loading the first scene.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        /// <summary>
        /// Marks the target.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// Marks a field's former serialized name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// Marks the target.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
