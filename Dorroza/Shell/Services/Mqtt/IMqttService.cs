namespace Dorroza.Shell.Services.Mqtt;

/// <summary>
/// Publishes ordering events to an MQTT broker. Declared from its callers: nothing calls its members.
/// </summary>
public interface IMqttService
{
}
