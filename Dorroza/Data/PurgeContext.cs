namespace Dorroza.Data;

/// <summary>
/// Describes the context of a purge operation.
/// </summary>
/// <param name="allPeersConnected"><c>true</c> if all peer devices are connected; otherwise, <c>false</c>.</param>
public class PurgeContext(bool allPeersConnected)
{
    #region Properties

    /// <summary>Gets a value indicating whether all peer devices are connected.</summary>
    public bool AllPeersConnected { get; } = allPeersConnected;

    #endregion Properties
}
