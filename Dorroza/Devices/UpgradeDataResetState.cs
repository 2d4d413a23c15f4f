namespace Dorroza.Devices;

/// <summary>
/// Contains the state of an upgrade data reset.
/// </summary>
internal class UpgradeDataResetState
{
    /// <summary>
    /// Gets or sets whether a reset is in progress.
    /// </summary>
    internal bool IsResetInProgress { get; set; } = false;
}
