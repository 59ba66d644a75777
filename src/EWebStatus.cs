/// <summary>
/// Web request states backed by int, starting with Idle at 0.
/// </summary>
public enum EWebStatus : int
{
    Idle,
    Pending,
    Busy,
    ParsePending,
    Deleted,
}
