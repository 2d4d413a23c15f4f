namespace Dorroza.Shell.Services.Mqtt;

/// <summary>
/// A message published to the MQTT broker. Declared from its callers: the members they use.
/// </summary>
public interface IMqttMessage
{
    string MessageType { get; }
}
