/*
 * Matches replies from a peer to the requests waiting for them. A background loop keeps calling
 * the processor's receive method. Each reply the processor raises is stored with its local receive
 * time, and a shared wake event is signalled. Waiters scan that list under a lock, take their own
 * reply, and drop replies that have grown too old. Call Start before WaitForReplyAsync, and call
 * Stop to release waiters, end the loop and clear stored replies.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Sockets.Messaging
{
    internal class MessageReceiver : IMessageReceiver
    {
        #region Construct/Destruct

        /// <summary>
        /// Subscribes to the processor's reply event here, so replies can arrive as soon as the
        /// background loop runs. The wake event and waiter counter are still null until Start
        /// creates them.
        /// </summary>
        internal MessageReceiver(IMessageReceiverProcessor processor,
                                 IReplySerializer replySerializer,
                                 int maxWaitMilliseconds,
                                 ITimeProvider timeProvider,
                                 IBackgrounderFactory backgrounderFactory,
                                 IWaitHandleExtensions waitHandleExtensions,
                                 ILogger logger)
        {
            _backgrounder = backgrounderFactory.Create(RunAsync, logger);
            _logger = logger;
            _maxWaitMilliseconds = maxWaitMilliseconds;
            _processor = processor;
            _replySerializer = replySerializer;
            _timeProvider = timeProvider;
            _waitHandleExtensions = waitHandleExtensions;

            _processor.ReplyReceived += Processor_ReplyReceived;
        }

        /// <summary>
        /// Stop returns early if the receiver was never started or is already stopping, so calling
        /// Dispose more than once does nothing further.
        /// </summary>
        public void Dispose()
        {
            Stop();
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public Properties

        public DateTimeOffset? LastReceived => _processor.LastReceived;
        public int ReplyCount => _replies.Count;

        #endregion

        #region Public Events

        /// <summary>
        /// This event and the other forwarding events attach handlers directly to the processor, so
        /// they are raised by the processor itself. Only UnexpectedError is raised by this class.
        /// </summary>
        public event Action<SocketException>? CommunicationError
        {
            add => _processor.CommunicationError += value;
            remove => _processor.CommunicationError -= value;
        }

        public event Action<byte[]>? InvalidMessage
        {
            add => _processor.InvalidMessage += value;
            remove => _processor.InvalidMessage -= value;
        }

        public event Action<Exception>? UnexpectedError;

        public event Action? RemoteDisconnected
        {
            add => _processor.RemoteDisconnected += value;
            remove => _processor.RemoteDisconnected -= value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a fresh wake event and waiter counter and clears the stopping flag, so the
        /// receiver can be started again after Stop has disposed the old ones.
        /// </summary>
        public void Start()
        {
            _wakeEvent = new AutoResetEvent(false);
            _stopping = false;
            _waitingReplyCounter = new CounterEvent(0);
            _backgrounder.Start();
        }

        /// <summary>
        /// Setting the flag under the lock makes the check in WaitForReplyAsync atomic with it, so
        /// no new waiter can register once stopping begins.
        /// </summary>
        public void Stop()
        {
            using (_lockObject.EnterScope())
            {
                if (_stopping || (_wakeEvent == null))
                {
                    return;
                }

                _stopping = true;
            }

            // Wakes a blocked waiter so it rechecks _stopping and returns Timeout instead of
            // sleeping out its remaining time.
            _wakeEvent.Set();
            _ = _waitingReplyCounter!.Wait(0);
            _backgrounder.Stop();
            _waitingReplyCounter.Dispose();
            _waitingReplyCounter = null;
            _wakeEvent.Dispose();
            _wakeEvent = null;
            using (_lockObject.EnterScope())
            {
                _replies.Clear();
            }
        }

        /// <summary>
        /// Always resolves to a result code rather than throwing on timeout. Cancellation, stopping
        /// and expiry all yield Timeout with a default reply.
        /// </summary>
        public async Task<WaitForReplyResult<T>> WaitForReplyAsync<T>(int messageId,
                                                                      CancellationToken cancellationToken)
        {
            using (_lockObject.EnterScope())
            {
                if (_stopping)
                {
                    return new WaitForReplyResult<T>(WaitForReplyResultCode.Timeout, default);
                }

                // Incremented inside the same lock that checks _stopping, so every waiter that
                // passes the check is counted before Stop can see the flag.
                _waitingReplyCounter!.Increment();
            }

            try
            {
                return await WaitForReplyCoreAsync<T>(messageId, cancellationToken);
            }
            finally
            {
                _waitingReplyCounter!.Decrement();
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// A false result from ReceiveAsync or a cancellation ends the loop. An exception is
        /// reported through UnexpectedError and also ends the loop, because it is not restarted
        /// here.
        /// </summary>
        internal async Task RunAsync(CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (!await _processor.ReceiveAsync(cancellationToken))
                    {
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                UnexpectedError?.Invoke(exception);
            }
        }

        #endregion

        #region Private Types

        /// <summary>
        /// The stored receive time is what WaitForReplyCoreAsync compares against the maximum wait
        /// to discard unclaimed replies.
        /// </summary>
        internal class ReceivedReply
        {
            #region Private Fields

            private readonly int _messageId;
            private readonly string _payload;
            private readonly DateTimeOffset _received;

            #endregion

            #region Construct/Destruct

            internal ReceivedReply(int messageId, string payload, DateTimeOffset received)
            {
                _messageId = messageId;
                _payload = payload;
                _received = received;
            }

            #endregion

            #region Internal Properties

            internal int MessageId => _messageId;
            internal string Payload => _payload;
            internal DateTimeOffset Received => _received;

            #endregion
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// If deserialization fails, the result carries the Error code and a default reply instead
        /// of throwing.
        /// </summary>
        private WaitForReplyResult<TReply> ProcessReply<TReply>(ReceivedReply receivedReply)
        {
            var replyResult = _replySerializer.Deserialize<TReply>(receivedReply.Payload);
            var code = replyResult.Success ? WaitForReplyResultCode.Success : WaitForReplyResultCode.Error;
            var reply = replyResult.Success ? replyResult.Reply : default;

            return new WaitForReplyResult<TReply>(code, reply);
        }

        /// <summary>
        /// Runs on the processor's thread. Adding under the lock keeps the list consistent with
        /// waiters scanning it, and the wake event makes a sleeping waiter rescan.
        /// </summary>
        private void Processor_ReplyReceived(SerializedMessage serializedMessage)
        {
            using (_lockObject.EnterScope())
            {
                var receivedReply = new ReceivedReply(serializedMessage.Id,
                                                      serializedMessage.Payload,
                                                      _timeProvider.GetLocalNow());

                _replies.Add(receivedReply);
                _wakeEvent!.Set();
            }
        }

        /// <summary>
        /// The cancellation token's handle is included, so cancelling interrupts the wait at once
        /// rather than after the remaining time.
        /// </summary>
        private async Task<WaitForReplyResult<T>> WaitForReplyCoreAsync<T>(int messageId,
                                                                           CancellationToken cancellationToken)
        {
            var start = _timeProvider.GetLocalNow();
            var waitHandles = new WaitHandle[] { cancellationToken.WaitHandle, _wakeEvent! };

            while (!cancellationToken.IsCancellationRequested && !_stopping)
            {
                WaitForReplyResult<T>? receivedReplyResult = null;
                int tillTimeoutMilliseconds;

                using (_lockObject.EnterScope())
                {
                    // Walking backwards lets RemoveAt drop entries without shifting ones not yet
                    // visited. The scan continues after a match so stale replies are purged in the
                    // same pass. If two replies share an id, both are removed and the one added
                    // earliest wins, since it is processed last.
                    for (var i = _replies.Count - 1; i >= 0; i--)
                    {
                        var receivedReply = _replies[i];
                        bool removeReply;

                        if (receivedReply.MessageId == messageId)
                        {
                            _logger.LogDebug("Reply matched for message {Message}.", messageId);
                            receivedReplyResult = ProcessReply<T>(receivedReply);
                            removeReply = true;
                        }
                        else if ((_timeProvider.GetLocalNow() - receivedReply.Received).TotalMilliseconds >
                                 _maxWaitMilliseconds)
                        {
                            _logger.LogDebug("Reply for message {Message} timed out.", receivedReply.MessageId);
                            removeReply = true;
                        }
                        else
                        {
                            removeReply = false;
                        }

                        if (removeReply)
                        {
                            _replies.RemoveAt(i);
                        }
                    }
                }

                if (receivedReplyResult != null)
                {
                    return receivedReplyResult;
                }

                // Elapsed time is rounded up so the remaining time is never overstated. For
                // example, with a 5000 ms maximum and 1200.3 ms elapsed, this gives 5000 - 1201 =
                // 3799 ms.
                tillTimeoutMilliseconds =
                    _maxWaitMilliseconds -
                    (int)Math.Ceiling((_timeProvider.GetLocalNow() - start).TotalMilliseconds);

                if (tillTimeoutMilliseconds <= 0)
                {
                    break;
                }

                _logger.LogDebug("Waiting for reply to message {Message}.", messageId);
                // The result is ignored. Whichever handle fired, or a timeout, leads back to the
                // loop condition and another scan.
                _ = await _waitHandleExtensions.WaitAnyAsync(waitHandles, tillTimeoutMilliseconds);
            }

            return new WaitForReplyResult<T>(WaitForReplyResultCode.Timeout, default);
        }

        #endregion

        #region Private Fields

        private readonly IBackgrounder _backgrounder;
        /// <summary>
        /// Counts callers currently inside WaitForReplyAsync. It is created by Start and disposed
        /// and nulled by Stop.
        /// </summary>
        private CounterEvent? _waitingReplyCounter;
        private readonly ILogger _logger;
        private readonly Lock _lockObject = new();
        private readonly int _maxWaitMilliseconds;
        private readonly IMessageReceiverProcessor _processor;
        private readonly IReplySerializer _replySerializer;
        /// <summary>
        /// Guarded by _lockObject. It holds replies not yet claimed by a waiter and not yet old
        /// enough to be discarded.
        /// </summary>
        private readonly List<ReceivedReply> _replies = [];
        /// <summary>
        /// Volatile because WaitForReplyCoreAsync reads it in its loop condition outside the lock.
        /// </summary>
        volatile private bool _stopping;
        /// <summary>
        /// An auto-reset event, so each Set releases only one blocked wait before the event resets.
        /// </summary>
        private AutoResetEvent? _wakeEvent;
        private readonly ITimeProvider _timeProvider;
        private readonly IWaitHandleExtensions _waitHandleExtensions;

        #endregion
    }
}
