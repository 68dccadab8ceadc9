/*
 * Contact report stating which wheel, rear or front, and whether it touches something; both values
 * are fixed at construction.
 */
using System;

[Serializable]
public class WheelContactInfoEventArgs
{
    public WheelContactInfoEventArgs(bool isRearWheel, bool isGrounded)
    {
        IsRearWheel = isRearWheel;
        IsGrounded = isGrounded;
    }

    public bool IsRearWheel { get; private set; }

    public bool IsGrounded { get; private set; }
}
