/*
 * Reads text frames from a client WebSocket in a background loop, joins fragments into whole
 * messages, and hands each one to the serializer, raising NotificationReceived for every message
 * that deserializes. Start runs RunAsync through the backgrounder created in the constructor, and
 * Stop halts it and then disposes the socket. The loop runs while the socket is Open.
 * ConnectionLost is raised once the loop ends, whether it exits normally, is cancelled, or stops
 * on an error that was logged.
 */
using Dorroza.Communication.Server.Notifications.WebSockets;
using Dorroza.Logging;
using Dorroza.Notification.Site;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System.Net.WebSockets;
using System.Text;

namespace Dorroza.Communication.Server.Notifications;

internal class NotificationListener : INotificationListener
{
	private const int ReceiveBufferSize = 4 * 1024;

	private readonly IBackgrounder _backgrounder;
	private readonly ILogger _logger;
	/// <summary>
	/// Allocated on the first receive and reused for every later one, so each fragment overwrites
	/// the previous fragment's bytes after they have been decoded.
	/// </summary>
	private ArraySegment<byte>? _receiveBuffer;
	private readonly Decoder _decoder = Encoding.UTF8.GetDecoder();
	private readonly IMessageSerializer _serializer;
	private readonly IClientWebSocket _webSocket;

	public IClientWebSocket WebSocket => _webSocket;

	public event Action? ConnectionLost;
	public event Action<IMessage, Guid?>? NotificationReceived;

	internal NotificationListener(IClientWebSocket webSocket, IMessageSerializer serializer,
		IBackgrounderFactory backgrounderFactory, ILogger<NotificationService> logger)
	{
		_backgrounder = backgrounderFactory.Create(RunAsync, logger);
		_logger = logger;
		_serializer = serializer;
		_webSocket = webSocket;
	}

	public void Start() => _backgrounder.Start();

	public void Stop()
	{
		_backgrounder.Stop();
		_webSocket.Dispose();
	}

	private record ReceiveResult(string Message, bool Complete);

	private void ProcessNotification(string messageText)
	{
		// Messages the serializer rejects come back as null and are dropped here, since the
		// serializer has already logged them.
		if (_serializer.Deserialize(messageText, out Guid? id) is {} message)
		{
			NotificationReceived?.Invoke(message, id);
		}
	}

	private async Task<ReceiveResult?> ReceiveAsync(CancellationToken cancellationToken)
	{
		_receiveBuffer ??= new ArraySegment<byte>(new byte[ReceiveBufferSize]);

		WebSocketReceiveResult receiveResult;

		try
		{
			receiveResult = await _webSocket.ReceiveAsync(_receiveBuffer.Value, cancellationToken);
		}
		catch (WebSocketException ex)
		{
			_logger.LogError("Failed receiving on WebSocket: {Message}", ex.Message);
			// Null tells RunAsync there is nothing to append, and the loop goes back to its
			// socket-state check.
			return null;
		}

		if (receiveResult.MessageType == WebSocketMessageType.Close)
		{
			_logger.LogDebug("Server requested to close WebSocket.");
			return null;
		}

		if (receiveResult.MessageType == WebSocketMessageType.Text)
		{
			var bytes = _receiveBuffer.Value.Array!;
			// Fragments share one decoder. A multi-byte UTF-8 character split across two
			// fragments is held back until the rest of its bytes arrive.
			var chars = new char[_decoder.GetCharCount(bytes, 0, receiveResult.Count,
				receiveResult.EndOfMessage)];
			var charCount = _decoder.GetChars(bytes, 0, receiveResult.Count, chars, 0,
				receiveResult.EndOfMessage);
			var message = new string(chars, 0, charCount);
			return new ReceiveResult(message, receiveResult.EndOfMessage);
		}

		// Only Binary frames reach this point, because Close and Text frames are handled above.
		_logger.LogAndReportError("Received unsupported {MessageType} message.",
			receiveResult.MessageType);
		return null;
	}

	internal async Task RunAsync(CancellationToken cancellationToken)
	{
		try
		{
			// Holds fragments across iterations until a frame with EndOfMessage arrives. For
			// example, a 10 KB text message read through the 4 KB buffer arrives in at least three
			// fragments.
			StringBuilder buffer = new();

			while (_webSocket.State == WebSocketState.Open)
			{
				ReceiveResult? receiveResult = await ReceiveAsync(cancellationToken);

				if (receiveResult is not null)
				{
					buffer.Append(receiveResult.Message);

					// Once cancellation has been requested, a completed message is no longer
					// dispatched.
					if (receiveResult.Complete && !cancellationToken.IsCancellationRequested)
					{
						_logger.LogDebug("Server notification received.");
						ProcessNotification(buffer.ToString());
						buffer.Clear();
					}
				}
			}
		}
		catch (OperationCanceledException) { }
		catch (Exception ex)
		{
			_logger.LogAndReportError(ex, "Unexpected error listening on WebSocket");
		}

		ConnectionLost?.Invoke();
	}
}
