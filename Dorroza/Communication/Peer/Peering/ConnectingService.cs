/*
 * Keeps connections to other devices of the same site up and switches broadcast discovery on and
 * off as needed. Start hooks network, peer-list, discovery and notification events, and most of
 * these handlers wake a backgrounder that runs ProcessAsync. With a network, ProcessAsync dials
 * peers numbered below this host in parallel and then decides whether discovery is needed; without
 * one, it drops every connection. Inbound connections arrive through AssociateConnectionAsync, so
 * between two devices only the higher-numbered one dials. Peers marked invalid while connected
 * wait in _invalidPeers under _lockObject until their Disconnected event removes them.
 */
using Dorroza.Application;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Peer.Peering.Notifications;
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Devices;
using Dorroza.Threading;
using Dorroza.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System.Net;

namespace Dorroza.Communication.Peer.Peering
{
    using Device = Dorroza.Devices.Device;
    internal class ConnectingService: IConnectingService
    {
        /// <summary>
        /// Returns the live set itself, not a copy, and reading it does not take _lockObject.
        /// </summary>
        internal HashSet<IPeerInternal> InvalidPeers => _invalidPeers;

        public event Action<DiscoveryEnabledStatus>? DiscoveryEnabledChanged;
        /// <summary>
        /// Raised with the peer's device number and the time its connection was established, for
        /// both inbound and outbound connections.
        /// </summary>
        public event Action<int, DateTimeOffset>? PeerConnected;
        /// <summary>
        /// Raised from Peer_Disconnected after any deferred removal of an invalid peer.
        /// </summary>
        public event Action<int, DateTimeOffset>? PeerDisconnected;

        public ConnectingService(IPeerList peerList, HostingSettings settings, IDiscoveryService discoveryService, IDeviceService devices, INotificationServiceInternal notifications, ICommunicationStatus communicationStatus, IDeviceHostConfigProperties hostDevice, IBackgrounderFactory backgrounderFactory, ITaskStatics taskStatics, ILogger<ConnectingService> logger)
        {
            // ProcessAsync is the repeated work and TerminateAsync runs on shutdown; the Wake
            // calls in this class follow each event that can change what ProcessAsync would do.
            _backgrounder = backgrounderFactory.Create(ProcessAsync, default, TerminateAsync, logger);
            _communicationStatus = communicationStatus;
            _devices = devices;
            _discoveryService = discoveryService;
            _hostDevice = hostDevice;
            _logger = logger;
            _notifications = notifications;
            _peerList = peerList;
            _settings = settings;
            _taskStatics = taskStatics;
        }

        /// <summary>
        /// Handles an inbound connection that is already bound to a device number; the
        /// null-forgiving Get assumes that number is in the peer list. It returns false when the
        /// peer refuses the connection (AssociateConnection gives no time). Otherwise it records
        /// the remote address, reports the connection as incoming and wakes the backgrounder so
        /// discovery status is rechecked.
        /// </summary>
        public async Task<bool> AssociateConnectionAsync(int device, IPeerSocket connection, Version applicationVersion, string platform, string systemName, CancellationToken cancellationToken)
        {
            var peer = _peerList.Get(device)!;
            var connectedTime = peer.AssociateConnection(connection, applicationVersion, platform, systemName);
            if (connectedTime == null)
            {
                return false;
            }

            // Stored before OnPeerConnectedAsync so the device record update receives the address
            // seen on the socket.
            peer.Address = connection.RemoteIPEndPoint.Address;

            await OnPeerConnectedAsync(peer, false, connectedTime.Value);
            _backgrounder.Wake();
            return true;
        }

        /// <summary>
        /// Only a request arriving on the peer's current, live connection disconnects it. Requests
        /// from an unknown device, on a connection the peer has since replaced, or from a peer that
        /// is not Connected are logged and ignored.
        /// </summary>
        public async Task DisconnectPeerAsync(IPeerSocket connection)
        {
            // A connection without a device number was never associated with a peer, so there is
            // no peer state to update and the socket is just closed.
            if (connection.Device == null)
            {
                _logger.LogDebug("Disconnecting peer {EndPoint} at its request", connection.RemoteIPEndPoint);
                connection.Close();
                return;
            }

            int device = connection.Device.Value;

            var peer = _peerList.Get(device);
            if (peer == null)
            {
                _logger.LogWarning("Ignoring disconnect request from unknown peer {Device}.", device);
                return;
            }
            else if (!peer.IsConnection(connection))
            {
                _logger.LogDebug("Ignoring disconnect request from peer {Device} that is already using a different connection.", device);
                return;
            }
            else if (peer.ConnectionStatus != ConnectionStatus.Connected)
            {
                _logger.LogDebug("Ignoring disconnect request from already disconnected peer {Device}.", device);
                return;
            }

            _logger.LogDebug("Disconnecting peer {Device} at its request", device);
            await peer.DisconnectAsync(DisconnectReason.PeerDisconnecting);
        }

        public void OnDeviceAdded(IPeerInternal peer)
        {
            _backgrounder.Wake();
        }

        public void OnDeviceChanged(Device device, IPeerInternal peer)
        {
            if ((device.IPAddress != null && !device.IPAddress.Equals(peer.Address)) ||
                device.Port != peer.Port)
            {
                peer.Address = device.IPAddress;
                peer.Port = device.Port;

                // Only outbound connections are dropped, since those were dialed at the old
                // endpoint; a null IsOutboundConnection counts as not outbound.
                if (peer.ConnectionStatus == ConnectionStatus.Connected && peer.IsOutboundConnection == true)
                {
                    peer.DisconnectAsync(DisconnectReason.PeerIPChanged);
                }

                _backgrounder.Wake();
            }
        }

        /// <summary>
        /// A connected peer is parked in _invalidPeers so Peer_Disconnected removes it once its
        /// connection ends; a peer in any other state is removed at once, and an unknown number
        /// does nothing.
        /// </summary>
        public void OnDeviceInvalid(int number)
        {
            var peer = _peerList.Get(number);
            if (peer != null)
            {
                if (peer.ConnectionStatus == ConnectionStatus.Connected)
                {
                    _logger.LogDebug("Marking invalid peer {Device} for removal on disconnect.", number);
                    lock (_lockObject)
                    {
                        _invalidPeers.Add(peer);
                    }
                }
                else
                {
                    _logger.LogDebug("Removing invalid peer {Device}.", number);
                    _peerList.Remove(number);
                }
            }
        }

        public void OnHostDeviceChanged()
        {
            _backgrounder.Wake();
        }

        /// <summary>
        /// Existing peers get the Disconnected handler here, later ones through PeerList_PeerAdded,
        /// and removed ones lose it through PeerList_PeerRemoved. The backgrounder starts last,
        /// after every handler that can wake it is attached.
        /// </summary>
        public void Start()
        {
            _communicationStatus.NetworkAvailabilityChanged += CommunicationStatus_NetworkAvailabilityChanged;

            _peerList.PeerAdded += PeerList_PeerAdded;
            foreach (var peer in _peerList.All)
            {
                peer.Disconnected += Peer_Disconnected;
            }
            _peerList.PeerRemoved += PeerList_PeerRemoved;

            _discoveryService.PeerFound += DiscoveryService_PeerFound;

            _notifications.Subscribe<PeerTerminatingMessage>(NotificationService_PeerTerminating);

            _backgrounder.Start();
        }

        public void Stop()
        {
            _backgrounder.Stop();
        }

        /// <summary>
        /// Returns the shortest delay in milliseconds before a failed peer may be retried, or -1
        /// when no attempt failed or there is no network. Discovery status is checked only after
        /// the connection attempts finish, so peers that just connected no longer count as needing
        /// discovery.
        /// </summary>
        internal async Task<int> ProcessAsync(CancellationToken cancellationToken)
        {
            if (_communicationStatus.IsNetworkAvailable)
            {
                int result = await ConnectAvailablePeersAsync(cancellationToken);
                UpdateDiscoveryStatus();
                return result;
            }
            else
            {
                UpdateForNoNetwork();
                return -1;
            }
        }

        /// <summary>
        /// Disables discovery only when it is currently enabled, then tells connected peers this
        /// device is terminating.
        /// </summary>
        internal async Task TerminateAsync()
        {
            if (_discoveryEnabled == DiscoveryEnabledStatus.Enabled)
            {
                DisableDiscovery();
            }
            await NotifyPeersOfTerminationAsync();
        }

        /// <summary>
        /// The flag is not used; ProcessAsync reads IsNetworkAvailable itself.
        /// </summary>
        private void CommunicationStatus_NetworkAvailabilityChanged(bool available)
        {
            _backgrounder.Wake();
        }

        private async Task<int> ConnectAvailablePeersAsync(CancellationToken cancellationToken)
        {
            _logger.LogDebug("Processing connections");

            // Only peers numbered below this host are dialed; connections with higher-numbered
            // peers are left to arrive through AssociateConnectionAsync. Example: host 5 with
            // connectable peers 7, 2 and 3 gives the list 2, 3.
            var peers = _peerList.CanConnect.OrderBy(i => i.Device).Where(i => i.Device < _hostDevice.Number).ToList();
            // retryLock guards retryTime because the per-peer tasks below run concurrently and any
            // of them may lower it.
            var retryLock = new Lock();
            int retryTime = -1;
            var tasks = new List<Task>();
            foreach (var peer in peers)
            {
                // Peers whose endpoint is this host's own listener are skipped and contribute
                // nothing to retryTime.
                if (ValidateEndPoint(peer))
                {
                    var task = _taskStatics.Run(async () =>
                    {
                        var time = await peer.ConnectAsync(cancellationToken);
                        if (time != null)
                        {
                            await OnPeerConnectedAsync(peer, true, time.Value);
                        }
                        else
                        {
                            // Milliseconds until the peer's next allowed attempt, rounded up and
                            // clamped at zero, so a time already passed gives 0. Example: 1500.2
                            // ms ahead gives 1501.
                            int delay = Math.Max((int)Math.Ceiling((peer.NextConnectionAttempt - DateTimeOffset.UtcNow).TotalMilliseconds), 0);
                            using (retryLock.EnterScope())
                            {
                                // Keeps the minimum, with -1 meaning no failure recorded yet.
                                // Example: failures due in 1501 and 800 ms leave 800.
                                if (retryTime == -1 || delay < retryTime)
                                {
                                    retryTime = delay;
                                }
                            }
                        }
                    }, cancellationToken);
                    tasks.Add(task);
                }
            }
            // Every attempt completes before returning, so retryTime is final when read.
            await Task.WhenAll(tasks);
            return retryTime;
        }

        private void DisableDiscovery()
        {
            _logger.LogDebug("Disabling discovery.");
            _discoveryService.Disable();
        }

        /// <summary>
        /// Wakes only when the discovery stored a new address and this host is the side that dials
        /// that peer.
        /// </summary>
        private void DiscoveryService_PeerFound(DiscoveredPeer peerInfo)
        {
            if (OnPeerDiscovered(peerInfo.Site, peerInfo.Device, peerInfo.Address))
            {
                _backgrounder.Wake();
            }
        }

        private void EnableDiscovery()
        {
            _logger.LogDebug("Enabling discovery.");
            _discoveryService.Enable();
        }

        /// <summary>
        /// Only a Connected peer is disconnected; unknown numbers and other states are ignored.
        /// </summary>
        private void NotificationService_PeerTerminating(PeerTerminatingMessage notification)
        {
            _logger.LogDebug("Received notification that peer {Device} is terminating.", notification.Device);

            var peer = _peerList.Get(notification.Device);
            if (peer != null && peer.ConnectionStatus == ConnectionStatus.Connected)
            {
                peer.DisconnectAsync(DisconnectReason.PeerTerminating);
            }
        }

        /// <summary>
        /// Skipped when nothing is connected. The message carries this host's number, which
        /// receivers look up in NotificationService_PeerTerminating.
        /// </summary>
        private async Task NotifyPeersOfTerminationAsync()
        {
            if (_peerList.Connected.Count > 0)
            {
                _logger.LogDebug("Notifying peers of application termination.");

                var message = new PeerTerminatingMessage(_hostDevice.Number);
                await _notifications.BroadcastImmediateAsync(message);
            }
        }

        /// <summary>
        /// Peers this host dialed update the record through UpdateDeviceConnectionToAsync and
        /// inbound ones through UpdateDeviceConnectionFromAsync. PeerConnected is raised only after
        /// that update completes.
        /// </summary>
        private async Task OnPeerConnectedAsync(IPeerInternal peer, bool outgoing, DateTimeOffset connectedTime)
        {
            if (outgoing)
            {
                await _devices.UpdateDeviceConnectionToAsync(peer.Device, peer.Address);
            }
            else
            {
                await _devices.UpdateDeviceConnectionFromAsync(peer.Device, peer.Address);
            }

            _logger.LogDebug("Reporting connected for peer {Device}.", peer.Device);
            PeerConnected?.Invoke(peer.Device, connectedTime);
        }

        /// <summary>
        /// Accepts a discovered address only for a registered, enabled device of this site, other
        /// than the host, that has a peer entry and no fixed address in its record, so discovery
        /// never moves a device with a fixed address. A repeat of the known address is ignored.
        /// Otherwise a live connection is dropped and the new address stored. The result is true
        /// only when this host dials that peer. Example: host 3 discovering device 1 returns true;
        /// discovering device 8 returns false.
        /// </summary>
        private bool OnPeerDiscovered(Guid site, int deviceNumber, IPAddress address)
        {
            if (site != _hostDevice.Site)
            {
                _logger.LogDebug("Ignoring peer discovered for a different site.");
                return false;
            }

            if (deviceNumber == _hostDevice.Number)
            {
                _logger.LogError("{Address} discovered as the same device identifier as this device.", address);
                return false;
            }

            var device = _devices.GetDevice(deviceNumber);
            if (device == null)
            {
                _logger.LogError("Unrecognized device {Device} discovered on {IPAddress}.", deviceNumber, address);
                return false;
            }
            else if (!device.IsRegistered)
            {
                _logger.LogError("Unregistered peer {Device} discovered at {IPAddress}.", deviceNumber, address);
                return false;
            }

            var peer = _peerList.Get(deviceNumber);

            // A missing peer entry is logged as disabled too.
            if (device.IsDisabled || peer == null)
            {
                _logger.LogError("Disabled peer {Device} discovered at {IPAddress}.", deviceNumber, address);
                return false;
            }
            else if (device.IPAddress != null)
            {
                _logger.LogError("Peer {Device} assigned {StaticAddress} discovered at {BroadcastAddress}.", deviceNumber, device.IPAddress, address);
                return false;
            }
            else if (address.Equals(peer.Address))
            {
                _logger.LogDebug("Peer {Device} rediscovered on known address of {IPAddress}.", deviceNumber, address);
                return false;
            }

            if (peer.ConnectionStatus == ConnectionStatus.Connected)
            {
                peer.DisconnectAsync(DisconnectReason.PeerIPChanged);
                _logger.LogInformation("Reconnecting peer {Device} on {IPAddress}.", deviceNumber, address);
            }
            else
            {
                _logger.LogDebug("Peer {Device} available at {IPAddress}.", deviceNumber, address);
            }

            peer.Address = address;

            return peer.Device < _hostDevice.Number;
        }

        /// <summary>
        /// Removal of a parked invalid peer happens under _lockObject, matching OnDeviceInvalid.
        /// With no network the backgrounder is not woken here; the network-availability handler
        /// wakes it when the network changes.
        /// </summary>
        private void Peer_Disconnected(IPeerInternal peer, DateTimeOffset disconnectedTime)
        {
            lock (_lockObject)
            {
                if (_invalidPeers.Contains(peer))
                {
                    _logger.LogDebug("Removing invalid peer {Device} on disconnect.", peer.Device);
                    _peerList.Remove(peer.Device);
                    _invalidPeers.Remove(peer);
                }
            }

            _logger.LogDebug("Reporting disconnected for peer {Device}.", peer.Device);
            PeerDisconnected?.Invoke(peer.Device, disconnectedTime);

            if (_communicationStatus.IsNetworkAvailable)
            {
                _backgrounder.Wake();
            }
        }

        private void PeerList_PeerAdded(IPeerInternal peer)
        {
            peer.Disconnected += Peer_Disconnected;
        }

        private void PeerList_PeerRemoved(IPeerInternal peer)
        {
            peer.Disconnected -= Peer_Disconnected;
        }

        /// <summary>
        /// Raises the event only on a real change; since _discoveryEnabled starts null, the first
        /// call always raises it.
        /// </summary>
        private void SetDiscoveryEnabled(DiscoveryEnabledStatus status)
        {
            if (_discoveryEnabled != status)
            {
                _discoveryEnabled = status;
                DiscoveryEnabledChanged?.Invoke(status);
            }
        }

        /// <summary>
        /// Counts devices that only broadcast can locate: not this host, no fixed address,
        /// registered, enabled, not deleted, and with a Disconnected peer entry. A device without a
        /// peer entry yields a null status and is left out. Example: device 2 with a fixed address
        /// and disconnected device 4 without one give [4], which turns discovery on.
        /// </summary>
        private void UpdateDiscoveryStatus()
        {
            var devices = _devices.GetDevices()
                .Where(i => i.Number != _hostDevice.Number && i.IPAddress == null && i.IsRegistered && !i.IsDisabled && !i.IsDeleted &&
                    _peerList.Get(i.Number)?.ConnectionStatus == ConnectionStatus.Disconnected)
                .Select(i => i.Number)
                .ToArray();
            if (devices.Length > 0)
            {
                _logger.LogDebug("Discovery is needed for {Count} devices: {Devices}.", devices.Length, string.Join(", ", devices));
            }

            UpdateDiscoveryStatus(devices.Length > 0);
        }

        /// <summary>
        /// Enable is called only on a transition into Enabled, and Disable only while Enabled, so
        /// repeated passes do not repeat calls to the discovery service; the reported status still
        /// moves to Disabled from NoNetwork or null.
        /// </summary>
        private void UpdateDiscoveryStatus(bool isDiscoveryNeeded)
        {
            if (isDiscoveryNeeded)
            {
                if (_discoveryEnabled != DiscoveryEnabledStatus.Enabled)
                {
                    EnableDiscovery();
                    SetDiscoveryEnabled(DiscoveryEnabledStatus.Enabled);
                }
            }
            else
            {
                if (_discoveryEnabled == DiscoveryEnabledStatus.Enabled)
                {
                    DisableDiscovery();
                }
                SetDiscoveryEnabled(DiscoveryEnabledStatus.Disabled);
            }
        }

        /// <summary>
        /// Stops discovery if it is running, tells each connected peer to disconnect with
        /// NoNetwork, and reports NoNetwork until a later pass with a network replaces it.
        /// </summary>
        private void UpdateForNoNetwork()
        {
            if (_discoveryEnabled == DiscoveryEnabledStatus.Enabled)
            {
                DisableDiscovery();
            }

            _logger.LogDebug("Disconnecting all peers due to no network.");
            foreach (var peer in _peerList.Connected)
            {
                peer.DisconnectAsync(DisconnectReason.NoNetwork);
            }

            SetDiscoveryEnabled(DiscoveryEnabledStatus.NoNetwork);
        }

        private bool ValidateEndPoint(IPeerInternal peer)
        {
            int port = _devices.GetDevice(_hostDevice.Number)?.Port ?? _settings.Port;
            if (peer.Port != port)
            {
                return true;
            }

            var ourAddress = _communicationStatus.LocalIPAddresses.FirstOrDefault(i => i.IsLocal());
            if (IPAddress.IsLoopback(peer.Address) || peer.Address.Equals(ourAddress))
            {
                _logger.LogError("Won't connect to Peer {Peer} since its endpoint is the same as we're listening on.", peer.Device);
                return false;
            }

            return true;
        }

        private readonly IBackgrounder _backgrounder;
        private readonly ICommunicationStatus _communicationStatus;
        private readonly IDeviceService _devices;
        private readonly IDiscoveryService _discoveryService;
        private readonly IDeviceHostConfigProperties _hostDevice;
        /// <summary>
        /// Connected peers marked invalid, awaiting removal on disconnect; OnDeviceInvalid and
        /// Peer_Disconnected change it only under _lockObject.
        /// </summary>
        private readonly HashSet<IPeerInternal> _invalidPeers = [];
        private readonly ILogger _logger;
        private readonly Lock _lockObject = new();
        private readonly INotificationServiceInternal _notifications;
        private readonly IPeerList _peerList;
        private readonly HostingSettings _settings;
        private readonly ITaskStatics _taskStatics;

        /// <summary>
        /// Null until the first SetDiscoveryEnabled call; afterwards it holds the last status
        /// reported through DiscoveryEnabledChanged.
        /// </summary>
        private DiscoveryEnabledStatus? _discoveryEnabled;
    }
}
