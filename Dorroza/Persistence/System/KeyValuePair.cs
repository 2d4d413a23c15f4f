namespace Dorroza.Persistence.System;

/// <summary>
/// A named value of the system database, such as the system ID or a last-updated time.
/// </summary>
public class KeyValuePair
{
    public string Key { get; set; }

    public string Value { get; set; }
}
