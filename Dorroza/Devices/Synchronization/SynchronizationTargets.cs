namespace Dorroza.Devices.Synchronization;

/// <summary>
/// Identifies the data sets to be synchronized.
/// </summary>
[Flags]
internal enum SynchronizationTargets
{
    None = 0,
    Devices = 1,
    Registrations = 2,
    /// <summary>
    /// All is the union of Devices and Registrations (1 | 2 = 3).
    /// </summary>
    All = 3,
}
