namespace JalviRa.Utils;

public static class VersionExtensions
{
    /// <summary>
    /// True when <paramref name="version"/> is the same as or later than <paramref name="other"/>.
    /// </summary>
    public static bool IsNewerThanOrEqualTo(this Version version, Version other) => version >= other;
}
