namespace Dorroza.Communication.Peer.Hosting;

/// <summary>
///     Represents the Host settings.
/// </summary>
public class HostingSettings
{
    /// <summary>
    ///     Gets or sets the listening port.
    /// </summary>
    public int Port
    {
        // Used as the listening port only until the host device supplies its own port.
        get;set;
    }
}
