namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// Hands out the ids of the sample settings. Declared from its callers.
/// </summary>
public class IdGenerator
{
    public Guid GetNextId() => Guid.NewGuid();
}
