using Dorroza.Integrations.Site;
using Dorroza.Persistence.System;

namespace Dorroza.Integrations;

/// <summary>
/// Provides services for the translation between diagnostic integrations and site diagnostic integrations model types.
/// </summary>
internal interface IApplicationTranslator
{
    #region Methods

    /// <summary>
    /// Maps a local representation of a diagnostic integration to a remote representation of the same.
    /// </summary>
    /// <param name="remote">A remote representation of a diagnostic integration.</param>
    /// <returns>The local representation for of the diagnostic integration.</returns>
    Persistence.System.Application ToLocal(Site.Application remote);

    /// <summary>
    /// Maps a remote representation of a diagnostic integration to a local representation of the same.
    /// </summary>
    /// <param name="local">A <see cref="Integrations"/> object representing a local diagnostic integration.</param>
    /// <returns>The remote representation for of the diagnostic integration.</returns>
    Site.Application ToRemote(Persistence.System.Application local);

    /// <summary>
    /// Updates a local diagnostic integration to a remote representation of the same.
    /// </summary>
    /// <param name="local">The local representation to be updated.</param>
    /// <param name="remote">The updated remote representation of a diagnostic integration.</param>
    void Update(Persistence.System.Application local, Site.Application remote);

    #endregion Methods
}
