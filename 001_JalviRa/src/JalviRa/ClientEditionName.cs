namespace JalviRa;

/// <summary>
/// Edition identifiers; Default is the first member and so the zero value.
/// </summary>
public enum ClientEditionName
{
    /// <summary>
    /// Named default.
    /// </summary>
    Default,

    /// <summary>
    /// Edition name used as it stands.
    /// </summary>
    Norverex,

    GaoJiao,

    QuabeNex
}
