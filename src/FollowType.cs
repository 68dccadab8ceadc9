/// <summary>
/// How a RigiFollow follows its target.
/// </summary>
public enum FollowType
{
    Position,
    SmoothPosition,
    Rotation
}
