using System;

/// <summary>
/// Which wheels touch the ground; BackWheel and FrontWheel mean that wheel only.
/// </summary>
[Flags]
public enum MotorcycleContactPoint
{
    None = 0,
    RearWheelGrounded = 1,
    FrontWheelGrounded = 2,
    BackWheel = RearWheelGrounded,
    FrontWheel = FrontWheelGrounded,
    BothWheels = RearWheelGrounded | FrontWheelGrounded
}
