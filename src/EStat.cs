/// <summary>
/// Tracked statistics; None is -1, so FoodFresh is 0 and Count equals 30.
/// </summary>
public enum EStat
{
    None = -1,
    FoodFresh,
    FoodPreserved,
    /// <summary>
    /// Food, water, labour, power and land each pair an amount with a used entry.
    /// </summary>
    FoodUsed,
    Water,
    WaterStorage,
    WaterUsed,
    Labour,
    LabourUsed,
    Materials,
    Organics,
    Polymers,
    Power,
    PowerUsed,
    Land,
    LandUsed,
    Accommodation,
    /// <summary>
    /// Crime, morale, pollution, defence and aggression each split into a rise and a fall.
    /// </summary>
    CrimeIncreased,
    CrimeDecreased,
    MoraleIncreased,
    MoraleDecreased,
    PollutionProduced,
    PollutionCleaned,
    DefenceIncreased,
    DefenceDecreased,
    AggressionIncreased,
    AggressionDecreased,
    LabourScience,
    LabourEngineer,
    LabourMilitary,
    Fabrication,
    Count,
}
