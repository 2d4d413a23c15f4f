// Stand-in for the managed client of MQTTnet 4 (MQTTnet.Extensions.ManagedClient), which the package
// source here does not serve: the members 005's MqttService calls, over MQTTnet 5's client. The client
// keeps its connection up, trying again after the reconnect delay, and publishes what is queued while
// it is connected.
using System.Threading.Channels;
using MQTTnet.Protocol;

namespace MQTTnet.Extensions.ManagedClient;

public sealed class ManagedMqttClientOptions
{
    public TimeSpan AutoReconnectDelay { get; set; } = TimeSpan.FromSeconds(5);

    public MqttClientOptions ClientOptions { get; set; }
}

public sealed class ManagedMqttClientOptionsBuilder
{
    private readonly ManagedMqttClientOptions _options = new();

    public ManagedMqttClientOptionsBuilder WithAutoReconnectDelay(TimeSpan delay)
    {
        _options.AutoReconnectDelay = delay;
        return this;
    }

    public ManagedMqttClientOptionsBuilder WithClientOptions(MqttClientOptions options)
    {
        _options.ClientOptions = options;
        return this;
    }

    public ManagedMqttClientOptions Build() => _options;
}

public sealed class ConnectingFailedEventArgs : EventArgs
{
    public ConnectingFailedEventArgs(Exception exception) => Exception = exception;

    public Exception Exception { get; }
}

public interface IManagedMqttClient : IDisposable
{
    event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;

    event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;

    event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;

    Task StartAsync(ManagedMqttClientOptions options);

    Task EnqueueAsync(string topic, string payload, MqttQualityOfServiceLevel qualityOfServiceLevel);
}

public static class ManagedMqttClientExtensions
{
    public static IManagedMqttClient CreateManagedMqttClient(this MqttClientFactory factory) =>
        new ManagedMqttClient(factory.CreateMqttClient());
}

internal sealed class ManagedMqttClient(IMqttClient client) : IManagedMqttClient
{
    private readonly Channel<MqttApplicationMessage> _queue = System.Threading.Channels.Channel.CreateUnbounded<MqttApplicationMessage>();
    private readonly CancellationTokenSource _stop = new();

    public event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync
    {
        add => client.ConnectedAsync += value;
        remove => client.ConnectedAsync -= value;
    }

    public event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync
    {
        add => client.DisconnectedAsync += value;
        remove => client.DisconnectedAsync -= value;
    }

    public event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;

    public Task StartAsync(ManagedMqttClientOptions options)
    {
        _ = Task.Run(() => RunAsync(options, _stop.Token));
        return Task.CompletedTask;
    }

    public Task EnqueueAsync(string topic, string payload, MqttQualityOfServiceLevel qualityOfServiceLevel)
    {
        var message = new MqttApplicationMessageBuilder()
            .WithTopic(topic)
            .WithPayload(payload)
            .WithQualityOfServiceLevel(qualityOfServiceLevel)
            .Build();
        return _queue.Writer.WriteAsync(message).AsTask();
    }

    private async Task RunAsync(ManagedMqttClientOptions options, CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                if (!client.IsConnected)
                    await client.ConnectAsync(options.ClientOptions, token);
                while (client.IsConnected && _queue.Reader.TryRead(out var message))
                    await client.PublishAsync(message, token);
                // Wakes for the next message, or after the delay to see to the connection.
                await Task.WhenAny(_queue.Reader.WaitToReadAsync(token).AsTask(), Task.Delay(options.AutoReconnectDelay, token));
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                return;
            }
            catch (Exception ex)
            {
                if (!client.IsConnected && ConnectingFailedAsync != null)
                    await ConnectingFailedAsync(new ConnectingFailedEventArgs(ex));
                await Task.Delay(options.AutoReconnectDelay, token).ContinueWith(_ => { });
            }
        }
    }

    public void Dispose()
    {
        _stop.Cancel();
        client.Dispose();
    }
}
