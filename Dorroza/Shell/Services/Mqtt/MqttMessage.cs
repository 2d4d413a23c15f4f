/*
 * Base MQTT message carrying a message type name, empty until a subclass sets it.
 */
namespace Dorroza.Shell.Services.Mqtt
{
    class MqttMessage : IMqttMessage
    {
        public string MessageType { get; set; } = string.Empty;

        public MqttMessage()
        {

        }

    }
}
