/// <summary>
/// Filter choices for which entries a view lists, with ShowAll at 0.
/// </summary>
public enum EViewOptions
{
    ShowAll,
    ShowAvailable,
    ShowComplete,
    ShowCountNonZero,
}
