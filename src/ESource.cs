/// <summary>
/// Sources of an amount, numbered from 0 with Misc first; Count is 16.
/// </summary>
public enum ESource
{
    Misc,
    Population,
    NonPeople,
    Robots,
    Tech,
    Building,
    Feature,
    Event,
    Policy,
    Morale,
    Crime,
    Pollution,
    Food,
    Water,
    Subtotal,
    SurplusTotal,
    Count,  // Keep last
}
