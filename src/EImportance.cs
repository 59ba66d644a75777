/// <summary>
/// Ranks importance in three levels; None sits at -1, Count at 3.
/// </summary>
public enum EImportance
{
    None = -1,
    Low,
    Medium,
    High,
    Count,
}
