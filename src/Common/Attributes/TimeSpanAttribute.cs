using System;

namespace VelraVel.Common.Runtime.Attributes
{
    /// <summary>
    /// Inspector hint: a long field of ticks edited as a time span.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TimeSpanAttribute : Attribute
    {
    }
}
