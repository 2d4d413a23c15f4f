namespace Dorroza.Shell.Services.UI;

/// <summary>
/// What changed in the ordering screens' entry values. Declared from its callers: the members they use.
/// </summary>
public enum UIUpdateType
{
    ModifierCode,
    Quantity,
    Queue,
    Seat
}
