public enum EStatSigned
{
    /// <summary>
    /// None is zero, the default for an unset sign.
    /// </summary>
    None, // Never positive
    Normal, // Positive if positive amount
    Inverted // Positive if negative amount
}
