namespace Dorroza.Components.Device;

/// <summary>
/// Shows a modal wait indicator with a message while long work runs.
/// </summary>
public interface IWaitService
{
    /// <summary>
    /// Opens a wait indicator, with the message if one is given; it stays until the instance is
    /// disposed or EndWait is called.
    /// </summary>
    Task<IWaitInstance> StartWaitAsync(string? message = null);

    /// <summary>
    /// Closes every open wait indicator.
    /// </summary>
    void EndWait();
}
