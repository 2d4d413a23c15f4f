namespace Dorroza.Settings.Handlers;

/// <summary>
/// Log scope state naming the setting type a handler works on. It is written as
/// "{ Setting = Station }", the form the log formatter splits into a Setting property.
/// </summary>
internal sealed class SettingScope<T>(T setting)
{
    public T Setting { get; } = setting;

    public override string ToString() => $"{{ Setting = {Setting} }}";
}
