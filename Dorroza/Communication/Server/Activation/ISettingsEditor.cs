using Dorroza.Communication.Server.Activation;

namespace Dorroza.Communication.Server.Activation;

/// <summary>
/// An editor of the application settings.
/// </summary>
public interface ISettingsEditor
{
    /// <summary>
    /// Gets or sets the settings file name.
    /// </summary>
    string FileName { get; set; }

    /// <summary>
    /// Sets the site and device IDs in the settings file.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    Task SetSettingsAsync(Guid site, int device, CancellationToken cancellationToken = default);
}
