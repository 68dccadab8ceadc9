using System;

namespace VelraVel.Common.Runtime.Attributes
{
    /// <summary>
    /// Inspector hint: a Vector2 field edited as a range between min and max in steps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float min, float max, float step)
        {
        }
    }
}
