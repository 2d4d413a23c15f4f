namespace Dorroza.Upgrade;

/// <summary>
/// Comparisons of application versions.
/// </summary>
internal static class VersionExtensions
{
    /// <summary>
    /// Compares major, minor and build, with a missing build counting as 0; the revision is left
    /// out, as builds of one release differ only there.
    /// </summary>
    public static int CompareToLoose(this Version version, Version other)
    {
        var result = version.Major.CompareTo(other.Major);
        if (result == 0)
            result = version.Minor.CompareTo(other.Minor);
        if (result == 0)
            result = Math.Max(version.Build, 0).CompareTo(Math.Max(other.Build, 0));
        return result;
    }
}
