/// <summary>
/// Kinds of object numbered from 0; None is -1 and Count is 8.
/// </summary>
public enum EObjectType
{
    None = -1,
    Status,
    Event,
    Building,
    Feature,
    Inventory,
    Sample,
    Tech,
    Policy,
    Count,
}
