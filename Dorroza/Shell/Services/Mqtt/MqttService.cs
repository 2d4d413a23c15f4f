/*
 * Publishes small JSON notices about ordering events to an MQTT broker through a managed client.
 * The constructor builds the connection options, hooks the connection events and starts the
 * client. The event handlers log and keep a connected flag that SendMessage checks. OrderSent and
 * TableOpened look up names through the ordering state and settings, build a message subclass and
 * hand it to SendMessage. SendMessage serializes the message with Newtonsoft.Json and enqueues it
 * on a single topic.
 */
using Dorroza.Ordering.State;
using Dorroza.Shell.Services.Settings;
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Serilog;
using ILogger = Serilog.ILogger;
using System;
using System.IO.Pipes;
using System.Linq;
using System.Threading.Tasks;

namespace Dorroza.Shell.Services.Mqtt
{
    internal class MqttService : IMqttService
    {
        private readonly IManagedMqttClient _mqttClient;
        private readonly ILogger _logger;
        /// <summary>
        /// Set by the connected and disconnected handlers; while it is false, messages are dropped
        /// rather than queued.
        /// </summary>
        private bool _connected = false;
        private readonly ISettingsService _settingsService;
        private readonly IOrderingState _orderingState;

        public MqttService(IOrderingState orderingState, ILogger logger, ISettingsService settingsService)
        {
            _logger = logger;
            _settingsService = settingsService;

            _orderingState = orderingState;

            MqttClientOptionsBuilder builder = new MqttClientOptionsBuilder()
                .WithClientId("Dev.To333")
                .WithCredentials("<mqtt-user>", "<mqtt-password>")
                .WithTcpServer("192.168.1.70", 1883);

            // After losing the connection, the managed client waits 60 seconds before it tries to
            // reconnect.
            ManagedMqttClientOptions options = new ManagedMqttClientOptionsBuilder()
                .WithAutoReconnectDelay(TimeSpan.FromSeconds(60))
                .WithClientOptions(builder.Build())
                .Build();

            _mqttClient = new MqttClientFactory().CreateManagedMqttClient();
            _mqttClient.ConnectedAsync += ConnectedAsync;
            _mqttClient.DisconnectedAsync += DisconnectedAsync;
            _mqttClient.ConnectingFailedAsync += ConnectingFailedAsync;

            // Called last so the event handlers are attached before the first connection attempt
            // can raise them.
            _mqttClient.StartAsync(options);
        }

        private async Task ConnectedAsync(MqttClientConnectedEventArgs arg)
        {
            await Task.Run(() =>
            {
                _logger.Information("Connected to MQTT server.");
                _connected = true;
            });
        }

        private async Task ConnectingFailedAsync(ConnectingFailedEventArgs arg)
        {
            await Task.Run(() =>
            {
                _logger.Error("Failed connecting to MQTT server.");
            });
        }
        private async Task DisconnectedAsync(MqttClientDisconnectedEventArgs arg)
        {
            await Task.Run(() =>
            {
                _logger.Information("Disconnected from MQTT server.");
                _connected = false;
            });
        }
        /// <summary>
        /// Returns silently when not connected. Publishing uses at-most-once quality of service, so
        /// a message is delivered once or not at all. Exceptions thrown here are logged with the
        /// message type and not rethrown.
        /// </summary>
        private void SendMessage(IMqttMessage message)
        {
            if (!_connected)
                return;

            try
            {
                var payload = JsonConvert.SerializeObject(message);
                _mqttClient.EnqueueAsync("dorroza/ordering", payload, MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                _logger.Error($"Error sending {message.MessageType} message: {ex.Message} ");
            }
        }

        /// <summary>
        /// Looks up the order, party, destination and table in that order. If any is missing, or
        /// the party has no tables, nothing is sent. Only the party's first table is named in the
        /// message.
        /// </summary>
        public void OrderSent(Guid orderId, Guid destinationId)
        {
            var order = _orderingState.GetOrder(orderId);

            if (order == null)
                return;

            var party = _orderingState.GetParty(order.PartyId);

            if (party == null)
                return;

            var destination = _settingsService.GetDestination(destinationId);

            if (destination == null)
                return;

            if (party.TableIds == null || party.TableIds.Count == 0)
                return;

            var tableId = party.TableIds.FirstOrDefault();

            var table = _settingsService.GetTable(tableId);

            if (table == null)
                return;


            var message = new OrderSentMessage("OrderSent", table.Name, destination.Name);

            SendMessage(message);
        }

        /// <summary>
        /// Sends nothing when the table is unknown.
        /// </summary>
        public void TableOpened(Guid tableId)
        {
            var table = _settingsService.GetTable(tableId);

            if (table == null)
                return;

            var message = new TableOpenedMessage("TableOpened", table.Name);

            SendMessage(message);
        }
    }

    /// <summary>
    /// Serialized with its MessageType, table name and destination name as JSON properties.
    /// </summary>
    class OrderSentMessage : MqttMessage
    {
        public string TableName { get; }
        public string Destination { get; }

        public OrderSentMessage(string messageType, string tableName, string destination)
        {
            Destination = destination;
            MessageType = messageType;
            TableName = tableName;
        }
    }

    class TableOpenedMessage : MqttMessage
    {
        public string TableName { get; }

        public TableOpenedMessage(string messageType, string tableName)
        {
            MessageType = messageType;
            TableName = tableName;
        }
    }
}
