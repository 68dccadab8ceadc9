/// <summary>
/// The wheel contact a booster needs before it pushes the bike.
/// </summary>
public enum MotorcycleContactPointCondition
{
    Any,
    None,
    AtLeastOneWheel,
    BothWheels,
    OnlyBackWheel,
    OnlyFrontWheel
}
