/*
 * Converts system application settings between JSON text and typed objects. The application type
 * picks the concrete settings class to read into. Both directions pass the same cached options to
 * the injected JSON serializer, so what Serialize writes, Deserialize reads back.
 */
using Dorroza.Text.Json;

namespace Dorroza.Settings.Integrations.System;

public interface ISystemApplicationSettingsSerializer
{
    public ISystemApplicationSettings Deserialize(SystemApplicationType type, string settings);

    public string Serialize<T>(T settings);
}

internal class SystemApplicationSettingsSerializer(IJsonSerializer jsonSerializer) : ISystemApplicationSettingsSerializer
{
    /// <summary>
    /// Any type other than Bite, Olo or Printer throws NotSupportedException.
    /// </summary>
    public ISystemApplicationSettings Deserialize(SystemApplicationType type, string settings) =>
        type switch
        {
            SystemApplicationType.Bite => jsonSerializer.Deserialize<BiteSettings>(settings, JsonSerializerOptionsCache.Default),
            SystemApplicationType.Olo => jsonSerializer.Deserialize<OloSettings>(settings, JsonSerializerOptionsCache.Default),
            SystemApplicationType.Printer => jsonSerializer.Deserialize<PrinterSettings>(settings, JsonSerializerOptionsCache.Default),
            _ => throw new NotSupportedException($"Unsupported system application type: {type}")
        };

    public string Serialize<T>(T settings) => jsonSerializer.Serialize(settings, JsonSerializerOptionsCache.Default);
}
