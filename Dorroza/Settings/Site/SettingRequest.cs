namespace Dorroza.Settings.Site;

/// <summary>
/// Asks for the records of one setting type; a null UpdatedSince asks for all of them.
/// </summary>
public record SettingRequest(string Type, DateTimeOffset? UpdatedSince);
