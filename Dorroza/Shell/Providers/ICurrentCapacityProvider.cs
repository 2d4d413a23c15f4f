namespace Dorroza.Shell.Providers;

/// <summary>
/// How many items a station may have in progress now.
/// </summary>
internal interface ICurrentCapacityProvider
{
    int GetCapacity(int station);
}
