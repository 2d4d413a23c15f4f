namespace Dorroza.Site.Settings;

/// <summary>
/// Another version's station types, declared from StationTypeExtension with the members it names;
/// nothing of this program uses them.
/// </summary>
public enum StationType
{
    Ctsmd,
    Smd
}
