/// <summary>
/// Resource kinds numbered from 0 with no None entry, so PopulationActive is 0 and Count is 26.
/// </summary>
public enum EResource
{
    PopulationActive,
    PopulationInactive,
    PopulationDead,
    PopulationRobot,
    PopulationNonPeople,
    PopulationTotal,
    Land,
    Power,
    FoodFresh,
    FoodPreserved,
    Water,
    WaterStorage,
    Materials,
    Polymers,
    Organics,
    Labour,
    Morale,
    Crime,
    Pollution,
    Accommodation,
    Defence,
    Aggression,
    LabourScience,
    LabourEngineer,
    LabourMilitary,
    Fabrication,
    /// <summary>
    /// Count equals the number of resources only while it stays after every real member.
    /// </summary>
    Count,  // Keep last
}
