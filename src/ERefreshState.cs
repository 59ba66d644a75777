/// <summary>
/// Names refresh stages; None is 0, so it is the default value.
/// </summary>
enum ERefreshState
{
    None,
    Database,
    StatManager,
    Screens,
}
