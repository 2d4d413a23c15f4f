namespace Dorroza.Shell.Providers;

/// <summary>
/// The version of the running application.
/// </summary>
internal interface IVersionProvider
{
    Version? Version { get; }
}
