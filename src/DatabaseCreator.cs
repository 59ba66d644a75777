using UnityEngine;
using SimpleJSON;
public class DatabaseCreator {
    /// <summary>
    /// Writes one Status row per EColonyStats member as a new record. The server keeps a record
    /// that is already there, so a restart keeps the colony as it was. Rows are written directly,
    /// as IncrementDataVersion does, so starting does not raise DataVersion once per row.
    /// </summary>
    public static void CreateStatusData() {
        Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);
        foreach (EColonyStats eStat in System.Enum.GetValues(typeof(EColonyStats))) {
            if (eStat == EColonyStats.None || eStat == EColonyStats.Count)
                continue;
            ColonyObject data = new ColonyObject();
            data.m_eType = EObjectType.Status;
            data.m_szName = eStat.ToString();
            data.m_nTotalCount = GetStartValue(eStat);
            db.WriteData(data, data.m_szName, true);
        }
    }
    /// <summary>
    /// The game rules that StatManager divides by or compares with start at its field defaults, so
    /// a fresh colony never divides by 0; every other row starts at 0.
    /// </summary>
    static int GetStartValue(EColonyStats eStat) {
        switch (eStat) {
            case EColonyStats.PollutionPerFoodPenalty: return 2;
            case EColonyStats.PollutionPerWaterPenalty: return 5;
            case EColonyStats.PollutionPerMoralePenalty: return 3;
            case EColonyStats.PollutionPerAggressionPenalty: return 2;
            case EColonyStats.InactivePopulationPerPower: return 10;
            case EColonyStats.MoralePerCrimeVeryLow: return 1;
            case EColonyStats.MoralePerCrimeLow: return 3;
            case EColonyStats.MoralePerCrimeMedium: return 6;
            case EColonyStats.MoralePerCrimeHigh: return 10;
            case EColonyStats.FreshFoodMoraleLow: return 1;
            case EColonyStats.FreshFoodMoraleMedium: return 5;
            case EColonyStats.FreshFoodMoraleHigh: return 10;
            case EColonyStats.PopulationPerCrimePenalty: return 10;
            case EColonyStats.HomelessPerMoralePenalty: return 2;
        }
        return 0;
    }
    /// <summary>
    /// This always returns null, so no table request is produced here.
    /// </summary>
    public static WebRequest CreateTable(string szTableName, string szAuthCode, string szPHPFileName) {
        return null;
    }
}
