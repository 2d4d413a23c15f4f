/*
 * Builds a PeerSocket for each connection along with its own message processor, receiver and
 * sender, all sharing one communication timeout. The processor needs the peer socket as its
 * message source and reply sender, but the peer socket needs the receiver built first. So empty
 * proxies are handed to the processor and pointed at the finished PeerSocket before it is
 * returned.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Communication.Peer.Logging;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Communication.Peer.Sockets.Messaging;
using Dorroza.Sockets;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Sockets;

internal class PeerSocketFactory : IPeerSocketFactory
{
    private readonly IBackgrounderFactory _backgrounderFactory;
    private readonly int _communicationTimeoutMilliseconds;
    private readonly ILogScopeProvider _logScopeProvider;
    private readonly ILoggerFactory _loggerFactory;
    private readonly IReplySerializer _replySerializer;
    private readonly IMessageRouter _router;
    private readonly IMessageSerializer _serializer;
    private readonly ISocketFactory _socketFactory;
    private readonly ITimeProvider _timeProvider;
    private readonly IWaitHandleExtensions _waitHandleExtensions;

    public PeerSocketFactory(
        ISocketFactory socketFactory,
        IMessageSerializer serializer,
        IMessageRouter router,
        IReplySerializer replySerializer,
        PeeringSettings settings,
        ITimeProvider timeProvider,
        IWaitHandleExtensions waitHandleExtensions,
        IBackgrounderFactory backgrounderFactory,
        ILogScopeProvider logScopeProvider,
        ILoggerFactory loggerFactory)
    {
        _backgrounderFactory = backgrounderFactory;
        _communicationTimeoutMilliseconds = settings.CommunicationTimeoutMilliseconds;
        _logScopeProvider = logScopeProvider;
        _loggerFactory = loggerFactory;
        _replySerializer = replySerializer;
        _router = router;
        _serializer = serializer;
        _socketFactory = socketFactory;
        _timeProvider = timeProvider;
        _waitHandleExtensions = waitHandleExtensions;
    }

    /// <summary>
    /// Creates a new TCP stream socket for the given device, with no connection time.
    /// </summary>
    public IPeerSocket CreateSocket(int device)
    {
        var socket = _socketFactory.CreateSocket(SocketType.Stream, ProtocolType.Tcp);
        return CreateSocket(socket, device, null);
    }

    /// <summary>
    /// Wraps an existing socket with the time it connected, with no device number.
    /// </summary>
    public IPeerSocket CreateSocket(ISocket socket, DateTimeOffset connected)
    {
        return CreateSocket(socket, null, connected);
    }

    private PeerSocket CreateSocket(ISocket socket, int? device, DateTimeOffset? connected)
    {
        // NoDelay is set before any messaging object gets the socket.
        socket.NoDelay = true;
        var replySender = new ReplySenderProxy();
        var messageSource = new MessageSourceProxy();
        var messageReceiverProcessor = new MessageReceiverProcessor(socket, _serializer, _router, messageSource, replySender, _logScopeProvider, _loggerFactory.CreateLogger<MessageReceiverProcessor>());
        var messageReceiver = new MessageReceiver(messageReceiverProcessor, _replySerializer, _communicationTimeoutMilliseconds, _timeProvider, _backgrounderFactory, _waitHandleExtensions, _loggerFactory.CreateLogger<MessageReceiver>());
        var messageSender = new MessageSender(socket, _serializer, _communicationTimeoutMilliseconds, _loggerFactory.CreateLogger<MessageSender>());
        // The same socket goes to the processor, the sender and the peer socket, and the same
        // timeout goes to the receiver, the sender and the peer socket.
        var peerSocket = new PeerSocket(socket, device, connected, messageSender, messageReceiver, _communicationTimeoutMilliseconds, _loggerFactory.CreateLogger<PeerSocket>());
        // Until these assignments the proxies have a null Inner, so any call through them before
        // this point would throw a NullReferenceException.
        replySender.Inner = peerSocket;
        messageSource.Inner = peerSocket;
        return peerSocket;
    }

    /// <summary>
    /// Forwards every member to Inner, so the processor can hold a message source before the
    /// PeerSocket exists.
    /// </summary>
    internal class MessageSourceProxy : IMessageSource
    {
        public int Device => Inner.Device;
        public bool IsConnected => Inner.IsConnected;
        internal IMessageSource Inner { get; set; }

        public string GetPeerId() => Inner.GetPeerId();
    }

    /// <summary>
    /// Forwards replies to Inner, which is the PeerSocket set after construction.
    /// </summary>
    internal class ReplySenderProxy : IReplySender
    {
        internal IReplySender Inner { get; set; }

        public async Task SendReplyAsync(int id, SerializedReply replyResult, byte protocolVersion, CancellationToken cancellationToken)
        {
            await Inner.SendReplyAsync(id, replyResult, protocolVersion, cancellationToken);
        }
    }
}
