/*
 * Client engine that opens a network connection to a server, gets authorization, asks the server
 * to connect to a GNSS receiver, and turns the server's framed packets into typed events and
 * cached status properties. The packet framer assembles incoming bytes. System packets (ping and
 * authorization) are handled at once on the receiving thread, while receiver packets are decoded
 * and raised from jobs on a work queue. Connect blocks on a manual-reset event until the
 * authorization reply is handled, and the command methods send nothing until authorization has
 * been granted. A pair of one-shot timers pings an idle server and treats a missing reply as a
 * timeout; server errors and receiver disconnects end in a thread-pool job that closes the
 * connection and marks the state Disconnected.
 */
using System;
using System.Threading;
using Brimeto.GNSSDirect.Internal;
using Brimeto.GNSSDirect.Internal.Activation;
using Brimeto.GNSSDirect.Internal.CommunicationClient;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// Events are raised on whichever thread detects them: the receiving thread for system packets,
    /// the queue thread for receiver packets, timer threads for ping timeouts, the connection's
    /// thread for end of connection, and the caller's thread for authorization failures found by a
    /// public method.
    /// </summary>
    [CLSCompliant(true)]
    public class GNSSEngine : IGNSSEngine, IDisposable
    {
        /// <summary>
        /// One-shot delay, in milliseconds, between the connection reporting idle and the engine
        /// pinging the server; 10000 is ten seconds.
        /// </summary>
        private const long _idleTimerInterval = 10000;
        /// <summary>
        /// How long a sent ping may go unanswered before the server is treated as timed out;
        /// together with the idle delay, a silent link is given up about 20 s after it went idle.
        /// </summary>
        private const long _pingResponseTimerInterval = 10000;
        /// <summary>
        /// Passed to WaitHandle.WaitOne, where -1 means wait without limit, so Connect blocks until
        /// the authorization event is set by a reply or by ReleaseWaitingResponses.
        /// </summary>
        private const int _maximumResponseInterval = -1;

        /// <summary>
        /// Stays null unless the Uri overload of Initialize is used; Connect then falls back to the
        /// loopback address with _serverPort.
        /// </summary>
        private Uri _serverLocation;
        /// <summary>
        /// Holds -1 until Initialize stores a port.
        /// </summary>
        private int _serverPort = -1;
        /// <summary>
        /// Credentials kept from Initialize and sent in the authorization request of each Connect.
        /// </summary>
        private AuthorizationInfo _pendingAuthorizationInfo;
        /// <summary>
        /// One-shot timer started when the connection reports idle; any received byte disposes it,
        /// so it fires only if no byte arrives for the whole idle interval.
        /// </summary>
        private Timer _idleTimer;
        /// <summary>
        /// Non-null while an idle ping is waiting for its reply; read and written under
        /// _pingResponseAccess.
        /// </summary>
        private Timer _pingResponseTimer;
        private PacketFramer _framer;

        /// <summary>
        /// The last authorization reply, stored before the authorize event is set.
        /// </summary>
        private AuthorizationResponse _authorizationResponse;
        private ConnectedResponse _connectResponse;

        /// <summary>
        /// Configuration announced by the last ConfigurationChanging packet. It is kept until
        /// ConfigurationChanged, whose packet carries no payload and is built from this field, or
        /// until a change or denial clears it.
        /// </summary>
        private ReceiverConfiguration _receivedConfiguration;
        /// <summary>
        /// Flags from DetermineChanges for _receivedConfiguration against the cache, kept together
        /// with it.
        /// </summary>
        private ReceiverConfigurationChangeset _receivedConfigurationChanges;
        /// <summary>
        /// Last configuration the client asked for. Connect sends it after authorization if it was
        /// set before, a denial reports it back, and the teardown of the server connection clears
        /// it.
        /// </summary>
        private ReceiverConfiguration _requestedConfiguration;

        /// <summary>
        /// Manual-reset, so once set it stays signalled until Connect resets it for the next
        /// authorization round.
        /// </summary>
        private EventWaitHandle _authorizeEvent;
        /// <summary>
        /// Recreated by each Connect; receiver packets are decoded and raised from its jobs, not on
        /// the receiving thread.
        /// </summary>
        private WorkQueue _dataObjectQueue;
        private NetworkConnection _serverConnection;
        /// <summary>
        /// Last configuration confirmed by ConfigurationChanged. It starts as an empty
        /// configuration and is the baseline every change set is measured against.
        /// </summary>
        private ReceiverConfiguration _cachedConfiguration;
        /// <summary>
        /// State of the receiver session, not of the socket; the guards in OnDisconnected,
        /// OnConnectFailed and OnServerErrorOccurred read it.
        /// </summary>
        private ConnectionState _receiverConnectionState;
        /// <summary>
        /// Guards _pingResponseTimer and the idle-timer checks in the timer callbacks, which run on
        /// timer threads.
        /// </summary>
        private object _pingResponseAccess = new object();
        /// <summary>
        /// Serializes Initialize and Connect. Connect holds it through its blocking wait, so
        /// Initialize called from another thread waits until Connect returns.
        /// </summary>
        private object _authorizeLock = new object();

        public event Action<ServerError> ServerErrorOccurred;
        public event Action<ReceiverDetails> Connected;
        public event Action<ReceiverDisconnect> Disconnected;
        public event Action<ReceiverConnectFailed> ConnectFailed;
        public event Action<HardwareStatus> HardwareStatusReceived;
        public event Action<WeekTime> WeekTimeReceived;
        public event Action<TrackingState> TrackingStateReceived;
        public event Action<PositionSolution> PositionSolutionReceived;
        public event Action<RTCStatus> RTCStatusReceived;
        public event Action<RTCStatusInternet> InternetStatusReceived;
        public event Action<RTCStatusOmniSTAR> OmniSTARStatusReceived;
        public event Action<RTCStatusSBAS> SBASStatusReceived;
        public event Action<RTCStatusITRFEpoch> ITRFEpochStatusReceived;
        public event Action<RTXSubscriptionStatus> RTXSubscriptionStatusReceived;
        public event Action<ReceiverConfigurationChanging> ConfigurationChanging;
        public event Action<ReceiverConfigurationChanged> ConfigurationChanged;
        public event Action<ReceiverConfigurationDenied> ConfigurationChangeDenied;
        public event Action<ReceiverOperationOccurring> OperationOccurring;
        public event Action<ReceiverOperationOccurred> OperationOccurred;
        public event Action<ReceiverOperationDenied> OperationRequestDenied;

        /// <summary>
        /// True only after the server's Connected packet has been handled, and false again once a
        /// disconnect or connect failure begins.
        /// </summary>
        public bool IsConnected { get { return _receiverConnectionState == ConnectionState.Connected; } }
        /// <summary>
        /// Each snapshot property is set just before its event is raised, so a handler may read
        /// either the argument or the property; ResetDataForConnect clears them all at each
        /// connect.
        /// </summary>
        public ReceiverDetails Details { get; private set; }
        public HardwareStatus HardwareStatus { get; private set; }
        public WeekTime WeekTime { get; private set; }
        public TrackingState TrackingState { get; private set; }
        public PositionSolution PositionSolution { get; private set; }
        public RTCStatus RTCStatus { get; private set; }
        public RTCStatusInternet InternetStatus { get; private set; }
        public RTCStatusOmniSTAR OmniSTARStatus { get; private set; }
        public RTCStatusSBAS SBASStatus { get; private set; }
        public RTCStatusITRFEpoch ITRFEpochStatus { get; private set; }
        public RTXSubscriptionStatus RTXSubscriptionStatus { get; private set; }
        /// <summary>
        /// Reading returns the last confirmed configuration, not a pending request. Writing asks
        /// the server for a change, and the result arrives later as ConfigurationChanged or
        /// ConfigurationChangeDenied.
        /// </summary>
        public ReceiverConfiguration Configuration
        {
            get { return _cachedConfiguration; }
            set
            {
                // Before authorization the value is only remembered; Connect sends it once
                // authorization succeeds.
                if (HasAuthorization == false)
                {
                    _requestedConfiguration = value;
                    return;
                }

                try
                {
                    Log.Instance(this).Debug("Receiver Configuration change request");
                    // The field is copied to a local because a thread-pool disconnect may set it
                    // to null at any moment.
                    NetworkConnection connection = _serverConnection;
                    if (connection != null)
                    {
                        connection.SendData(PacketConverter.ToPacket(value));
                    }
                    // Stored after sending so that a later denial can report which configuration
                    // was refused.
                    _requestedConfiguration = value;
                }
                catch (Exception exception)
                {
                    Log.Instance(this).Error(exception.Message, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Set to true only by an Authorised reply, and cleared at the start of each Connect.
        /// </summary>
        private bool HasAuthorization { get; set; }

        /// <summary>
        /// Nothing connects here; Initialize and then Connect must follow.
        /// </summary>
        public GNSSEngine()
        {
            HasAuthorization = false;
            _framer = new PacketFramer();
            _authorizeEvent = new ManualResetEvent(false);
            _cachedConfiguration = new ReceiverConfiguration();
        }

        /// <summary>
        /// Stores the port used for a loopback connection; the server location is left as it was.
        /// </summary>
        public void Initialize(int serverPort, AuthorizationInfo authorizationInfo)
        {
            lock (_authorizeLock)
            {
                _serverPort = serverPort;
                _pendingAuthorizationInfo = authorizationInfo;
            }
        }

        /// <summary>
        /// Takes both host and port from the Uri, so Connect uses this location instead of
        /// loopback.
        /// </summary>
        public void Initialize(Uri serverLocation, AuthorizationInfo authorizationInfo)
        {
            lock (_authorizeLock)
            {
                _serverLocation = serverLocation;
                _serverPort = serverLocation.Port;
                _pendingAuthorizationInfo = authorizationInfo;
            }
        }

        /// <summary>
        /// Blocks until the server answers the authorization request, then sends the receiver
        /// connect request and returns. The outcome of that request arrives later as Connected or
        /// ConnectFailed. Only one server connection may exist at a time.
        /// </summary>
        public void Connect(Uri connectionDetails)
        {
            try
            {
                lock (_authorizeLock)
                {
                    // A non-null connection means the earlier session has not yet been torn down
                    // by OnDisconnectFromServer, which runs on the thread pool, so a reconnect
                    // made right after a disconnect can land here.
                    if (_serverConnection != null)
                    {
                        throw new InvalidOperationException("GNSSEngine is already connected");
                    }

                    // Authorization from an earlier session must not carry over to this one.
                    HasAuthorization = false;

                    Log.Instance(this).Debug("Connecting to server...");

                    _receiverConnectionState = ConnectionState.Connecting;

                    // The queue of an earlier session is released before its replacement starts.
                    if (_dataObjectQueue != null)
                    {
                        _dataObjectQueue.Dispose();
                    }
                    _dataObjectQueue = new WorkQueue();
                    _dataObjectQueue.Start();

                    var connection = (_serverLocation == null)
                        ? new NetworkConnection(new UriBuilder("tcp", System.Net.IPAddress.Loopback.ToString(), _serverPort).Uri)
                        : new NetworkConnection(_serverLocation);

                    // Handlers are attached before Open so that data and end-of-connection notices
                    // from the start of the link reach the engine.
                    connection.DataReceived += OnDataReceived;
                    connection.IdleStatusChanged += OnIdleStatusChanged;
                    connection.EndOfConnection += OnEndOfConnection;
                    connection.Open();

                    connection.SendData(PacketConverter.ToPacket(SystemPacketID.Ping));
                    // The event is reset before the request goes out, so the Set from a fast reply
                    // cannot be wiped out, and a Set left over from an earlier session cannot end
                    // the wait early.
                    _authorizeEvent.Reset();
                    connection.SendData(PacketConverter.ToPacket(new AuthorizationRequest(_pendingAuthorizationInfo)));

                    _serverConnection = connection;

                    Log.Instance(this).Debug("Waiting for authorization...");
                    // The wait is released either by HandleDataObject(AuthorizationResponse) or by
                    // ReleaseWaitingResponses when the connection ends or a ping times out; only
                    // the first can grant authorization.
                    WaitForResponse(_authorizeEvent, _maximumResponseInterval);

                    // On refusal CheckAuthorization raises a NotAuthorized server error. While the
                    // state is Connecting, that error reports ConnectFailed and closes the
                    // connection.
                    if (CheckAuthorization())
                    {
                        // A configuration set before authorization is sent ahead of the connect
                        // request.
                        ReceiverConfiguration requestedConfiguration = _requestedConfiguration;

                        if (requestedConfiguration != null)
                        {
                            connection.SendData(PacketConverter.ToPacket(requestedConfiguration));
                        }
                        // Old status snapshots are cleared before the receiver can start sending
                        // new ones.
                        ResetDataForConnect();

                        Log.Instance(this).Debug("Connecting to receiver...");
                        Log.Instance(this).TraceFormat("Connecting to server: {0} and requesting connection to receiver: {1}",
                            _serverLocation, connectionDetails.ToString());
                        connection.SendData(PacketConverter.ToPacket(new ConnectRequest(connectionDetails)));
                    }
                }

            }
            catch (Exception exception)
            {
                // Errors are logged and rethrown to the caller.
                Log.Instance(this).Error(exception.Message, exception);
                throw;
            }
        }

        /// <summary>
        /// Asks the server to drop the receiver; the engine tears down its own connection when the
        /// Disconnected packet arrives. Without authorization nothing is sent, and a NotAuthorized
        /// error is raised instead.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (CheckAuthorization() == false)
                {
                    return;
                }

                Log.Instance(this).Debug("Disconnecting from receiver...");
                NetworkConnection connection = _serverConnection;
                if (connection != null)
                {
                    connection.SendData(PacketConverter.ToPacket(GNSSPacketID.DisconnectRequest));
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
                throw;
            }
        }

        /// <summary>
        /// Reset, PowerDown and InstallOption follow the Disconnect pattern: one request packet
        /// once authorized, with any result reported by later packets.
        /// </summary>
        public void Reset()
        {
            try
            {
                if (CheckAuthorization() == false)
                {
                    return;
                }
                Log.Instance(this).Debug("Resetting receiver...");
                NetworkConnection connection = _serverConnection;
                if (connection != null)
                {
                    connection.SendData(PacketConverter.ToPacket(GNSSPacketID.ResetRequest));
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
                throw;
            }
        }

        public void PowerDown()
        {
            try
            {
                if (CheckAuthorization() == false)
                {
                    return;
                }
                Log.Instance(this).Debug("Powering down the receiver...");
                NetworkConnection connection = _serverConnection;
                if (connection != null)
                {
                    connection.SendData(PacketConverter.ToPacket(GNSSPacketID.PowerDownRequest));
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
                throw;
            }
        }

        /// <summary>
        /// The option key goes into the request as given; no check is made on it here.
        /// </summary>
        public void InstallOption(string optionKey)
        {
            try
            {
                if (CheckAuthorization() == false)
                {
                    return;
                }
                Log.Instance(this).Debug("Installing receiver option...");
                NetworkConnection connection = _serverConnection;
                if (connection != null)
                {
                    connection.SendData(PacketConverter.ToPacket(new InstallOptionRequest(optionKey)));
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
                throw;
            }
        }

        public void Dispose()
        {
            // All cleanup runs in Dispose(bool) with disposing set to true.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Raises Disconnected with reason Normal unless a disconnect has already begun.
                // The connection itself is closed later by the thread-pool job that OnDisconnected
                // queues.
                OnDisconnected(new ReceiverDisconnect(DisconnectedReason.Normal));
                // Each field is swapped to null before its object is disposed, so later code finds
                // null instead of a disposed object.
                EventWaitHandle authorizeEvent = _authorizeEvent;
                _authorizeEvent = null;
                if (authorizeEvent != null)
                {
                    authorizeEvent.Close();
                    authorizeEvent = null;
                }

                Timer idleTimer = _idleTimer;
                _idleTimer = null;
                if (idleTimer != null)
                {
                    idleTimer.Dispose();
                    idleTimer = null;
                }

                // The ping timer is released under the same lock its callbacks use.
                lock (_pingResponseAccess)
                {
                    if (_pingResponseTimer != null)
                    {
                        _pingResponseTimer.Dispose();
                        _pingResponseTimer = null;
                    }
                }

                WorkQueue dataObjectQueue = _dataObjectQueue;
                _dataObjectQueue = null;
                if (dataObjectQueue != null)
                {
                    dataObjectQueue.Dispose();
                    dataObjectQueue = null;
                }

                PacketFramer framer = _framer;
                _framer = null;
                if (framer != null)
                {
                    framer.Dispose();
                    framer = null;
                }
            }
            return;
        }

        /// <summary>
        /// Details is cleared too, while the cached configuration is kept across sessions.
        /// </summary>
        private void ResetDataForConnect()
        {
            Details = null;
            HardwareStatus = null;
            WeekTime = null;
            TrackingState = null;
            PositionSolution = null;
            RTCStatus = null;
            OmniSTARStatus = null;
            InternetStatus = null;
            SBASStatus = null;
            ITRFEpochStatus = null;
            RTXSubscriptionStatus = null;
        }

        /// <summary>
        /// Called for every byte the connection delivers; a packet is handled only when the framer
        /// reports one complete.
        /// </summary>
        private void OnDataReceived(byte data)
        {
            try
            {
                // Any incoming byte shows the link is alive, so a pending idle ping is cancelled.
                // The timer is taken first, as the idle callback may clear the field meanwhile.
                Timer idleTimer = _idleTimer;
                _idleTimer = null;
                if (idleTimer != null)
                {
                    idleTimer.Dispose();
                }
                byte[] packetData = null;
                // ReadPacket returns true and fills packetData once this byte completes a packet;
                // until then nothing is handled.
                if (_framer.ReadPacket(data, ref packetData))
                {
                    HandlePacketData(packetData);
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and swallowed so that one bad packet does not escape the
                // receive callback.
                Log.Instance(this).Error(exception.Message, exception);
            }

        }

        /// <summary>
        /// The same numeric _framer.PacketID is tried first as a system id and then as a receiver
        /// id. It is read before any job is queued, so the queued jobs carry only the payload.
        /// </summary>
        private void HandlePacketData(byte[] packetData)
        {
            try
            {

                Log.Instance(this).TraceFormat("HandlePacketData called packet id: {0} (System) {1} (GNSS)",
                    (SystemPacketID)_framer.PacketID, (GNSSPacketID)_framer.PacketID);

                bool processed = true;
                // System packets are handled synchronously on the receiving thread and never go
                // through the work queue.
                switch ((SystemPacketID)_framer.PacketID)
                {
                    case SystemPacketID.Ping:
                        HandlePing();
                        break;
                    case SystemPacketID.PingResponse:
                        HandlePingResponse();
                        break;
                    case SystemPacketID.UnauthorizedAccessResponse:
                        HandleDataObject(SystemPacketID.UnauthorizedAccessResponse);
                        break;
                    case SystemPacketID.AuthorizationResponse:
                        HandleDataObject(PacketConverter.ToAuthorizationResponse(packetData));
                        break;
                    // A None id is consumed without any action.
                    case SystemPacketID.None:
                        break;
                    default:
                        processed = false;
                        break;
                }
                if (processed == true)
                {
                    return;
                }

                // After Dispose the queue is null, and receiver packets are dropped.
                if (_dataObjectQueue == null)
                {
                    return;
                }

                if (Log.Instance(this).IsTraceEnabled)
                {
                    Log.Instance(this).TraceFormat("Handling a packet of data: \r{0}", ByteArrayPrinter.PrettyPrint(packetData));
                }
                // Each receiver packet is decoded inside its queued job from the captured
                // packetData, so decoding and the event handlers both run on the queue's thread.
                switch ((GNSSPacketID)_framer.PacketID)
                {
                    case GNSSPacketID.Connected:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(PacketConverter.ToConnected(packetData)); });
                        break;
                    case GNSSPacketID.ConnectFailed:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(PacketConverter.ToReceiverConnectFailed(packetData)); });
                        break;
                    case GNSSPacketID.UserPermissionRequest:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(PacketConverter.ToUserPermissionRequest(packetData)); });
                        break;

                    case GNSSPacketID.ConfigurationChanging:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(PacketConverter.ToReceiverConfiguration(packetData)); });
                        break;
                    case GNSSPacketID.ConfigurationChanged:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(GNSSPacketID.ConfigurationChanged); });
                        break;
                    case GNSSPacketID.ConfigurationChangeDenied:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(GNSSPacketID.ConfigurationChangeDenied); });
                        break;

                    case GNSSPacketID.OperationOccurring:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(PacketConverter.ToOperationOccurring(packetData)); });
                        break;
                    case GNSSPacketID.OperationOccurred:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(PacketConverter.ToOperationOccurred(packetData)); });
                        break;
                    case GNSSPacketID.OperationRequestDenied:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(GNSSPacketID.OperationRequestDenied); });
                        break;

                    case GNSSPacketID.Disconnected:
                        _dataObjectQueue.Enqueue(() => { HandleDataObject(PacketConverter.ToReceiverDisconnect(packetData)); });
                        break;

                    case GNSSPacketID.HardwareStatusReceived:
                        _dataObjectQueue.Enqueue(() => { OnHardwareStatusReceived(PacketConverter.ToHardwareStatus(packetData)); });
                        break;
                    case GNSSPacketID.WeekTimeReceived:
                        _dataObjectQueue.Enqueue(() => { OnWeekTimeReceived(PacketConverter.ToWeekTime(packetData)); });
                        break;
                    case GNSSPacketID.TrackingStateReceived:
                        _dataObjectQueue.Enqueue(() => { OnTrackingStateReceived(PacketConverter.ToTrackingState(packetData)); });
                        break;
                    case GNSSPacketID.PositionSolutionReceived:
                        _dataObjectQueue.Enqueue(() => { OnPositionSolutionReceived(PacketConverter.ToPositionSolution(packetData)); });
                        break;
                    case GNSSPacketID.RTCStatusReceived:
                        _dataObjectQueue.Enqueue(() => { OnRTCStatusReceived(PacketConverter.ToRTCStatus(packetData)); });
                        break;
                    case GNSSPacketID.InternetStatusReceived:
                        _dataObjectQueue.Enqueue(() => { OnInternetStatusReceived(PacketConverter.ToInternetStatus(packetData)); });
                        break;
                    case GNSSPacketID.SBASStatusReceived:
                        _dataObjectQueue.Enqueue(() => { OnSBASStatusReceived(PacketConverter.ToSBASStatus(packetData)); });
                        break;
                    case GNSSPacketID.OmniSTARStatusReceived:
                        _dataObjectQueue.Enqueue(() => { OnOmniSTARStatusReceived(PacketConverter.ToOmniSTARStatus(packetData)); });
                        break;
                    case GNSSPacketID.ITRFEpochStatusReceived:
                        _dataObjectQueue.Enqueue(() => { OnITRFEpochStatusReceived(PacketConverter.ToITRFEpochStatus(packetData)); });
                        break;
                    case GNSSPacketID.RTXSubscriptionStatusReceived:
                        _dataObjectQueue.Enqueue(() => { OnRTXSubscriptionStatusReceived(PacketConverter.ToRTXSubscriptionStatus(packetData)); });
                        break;

                    // Ids that match neither enum are logged and dropped.
                    default:
                        Log.Instance(this).ErrorFormat("Unknown packet id: {0}", _framer.PacketID);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Answers a ping sent by the server; this is separate from the engine's own idle ping.
        /// </summary>
        private void HandlePing()
        {
            try
            {
                Log.Instance(this).Debug("Received ping from server, sending ping response...");
                NetworkConnection connection = _serverConnection;
                if (connection != null)
                {
                    connection.SendData(PacketConverter.ToPacket(SystemPacketID.PingResponse));
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// A reply cancels the outstanding ping timer. If that timer's callback still runs, it
        /// finds null and does nothing but log.
        /// </summary>
        private void HandlePingResponse()
        {
            try
            {
                lock (_pingResponseAccess)
                {
                    if (_pingResponseTimer != null)
                    {
                        _pingResponseTimer.Dispose();
                        _pingResponseTimer = null;
                    }

                    Log.Instance(this).Debug("Received ping response from server.");
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Only UnauthorizedAccessResponse has an effect: it raises a NotAuthorized server error,
        /// which ends the session if it is still active.
        /// </summary>
        private void HandleDataObject(SystemPacketID packetID)
        {
            try
            {
                switch (packetID)
                {
                    case SystemPacketID.UnauthorizedAccessResponse:
                        Log.Instance(this).Debug("Unauthorized Access response received.");
                        OnServerErrorOccurred(ServerErrorType.NotAuthorized);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// HasAuthorization is set before the event, so the waiting Connect sees it when it wakes.
        /// Any reply, refused or granted, releases the wait.
        /// </summary>
        private void HandleDataObject(AuthorizationResponse response)
        {
            try
            {
                if (response == null)
                {
                    return;
                }

                Log.Instance(this).Debug("Authorize received.");

                if (response.Response == AuthorizationResponse.ResponseType.Authorised)
                {
                    HasAuthorization = true;
                }

                _authorizationResponse = response;
                _authorizeEvent.Set();
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// This overload is chosen by the type that PacketConverter.ToConnected returns; the
        /// reply's Details become the engine's Details.
        /// </summary>
        private void HandleDataObject(ConnectedResponse response)
        {
            try
            {
                if (response == null)
                {
                    return;
                }
                _connectResponse = response;
                OnConnected(response.Details);
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Closes the server connection and raises Disconnected through OnDisconnected, unless a
        /// disconnect is already under way.
        /// </summary>
        private void HandleDataObject(ReceiverDisconnect receiverDisconnect)
        {
            try
            {
                Log.Instance(this).Debug("Disconnected received.");
                OnDisconnected(receiverDisconnect);
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Closes the server connection and raises ConnectFailed through OnConnectFailed, unless a
        /// disconnect is already under way.
        /// </summary>
        private void HandleDataObject(ReceiverConnectFailed receiverConnectFailed)
        {
            try
            {
                Log.Instance(this).Debug("ConnectFailed received.");
                OnConnectFailed(receiverConnectFailed);
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// The request is answered through ServiceResponder with its identifier; no event is raised
        /// to the application.
        /// </summary>
        private void HandleDataObject(UserPermissionRequest permissionRequest)
        {
            try
            {
                Log.Instance(this).Debug("UserPermissionRequest received.");
                OnUserPermissionRequired(new UserPermission(permissionRequest.Identifier));
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Handles ConfigurationChanging. It keeps the announced configuration and its change set
        /// until ConfigurationChanged arrives, raises ConfigurationChanging, and acknowledges to
        /// the server only while the session is Connected and the connection still exists.
        /// </summary>
        private void HandleDataObject(ReceiverConfiguration configuration)
        {
            try
            {
                if (configuration == null)
                {
                    return;
                }

                Log.Instance(this).Debug("[OnConfigurationChanging] Received.");

                _receivedConfiguration = configuration;
                // For example, if only RealtimeSettings differs from the cache, the change set
                // holds RealtimeSettings alone.
                _receivedConfigurationChanges = DetermineChanges(_receivedConfiguration, _cachedConfiguration);
                OnConfigurationChanging(new ReceiverConfigurationChanging(_receivedConfiguration, _receivedConfigurationChanges));

                // The event above is raised even when not connected; only the acknowledgement is
                // skipped.
                if (IsConnected == false)
                {
                    Log.Instance(this).Debug("[OnConfigurationChanging] Ignored - not connected.");
                    return;
                }

                NetworkConnection connection = _serverConnection;
                if (connection == null)
                {
                    Log.Instance(this).Debug("[OnConfigurationChanging] Ignored - not connected.");
                    return;
                }

                connection.SendData(PacketConverter.ToPacket(GNSSPacketID.ConfigurationChangingReceivedAck));
                Log.Instance(this).Debug("[OnConfigurationChanging] Acked.");
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Raises OperationOccurring first and then acknowledges, so handlers have run before the
        /// server is told the notice arrived.
        /// </summary>
        private void HandleDataObject(OperationOccurring operationOccurring)
        {
            try
            {
                OnOperationOccurring(new ReceiverOperationOccurring(operationOccurring.Operation, operationOccurring.IsOriginator));

                NetworkConnection connection = _serverConnection;
                if (connection != null)
                {
                    connection.SendData(PacketConverter.ToPacket(GNSSPacketID.OperationOccurringAck));
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// No acknowledgement is sent for OperationOccurred.
        /// </summary>
        private void HandleDataObject(OperationOccurred operationOccurred)
        {
            try
            {
                OnOperationOccurred(new ReceiverOperationOccurred(operationOccurred.Operation, operationOccurred.Originator));
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Handles receiver packets that carry no payload and depend on state kept earlier.
        /// </summary>
        private void HandleDataObject(GNSSPacketID packetID)
        {
            try
            {
                switch (packetID)
                {
                    // Built from the configuration and change set kept by the preceding
                    // ConfigurationChanging packet.
                    case GNSSPacketID.ConfigurationChanged:
                        Log.Instance(this).Debug("Receiver Configuration changed received");
                        OnConfigurationChanged(new ReceiverConfigurationChanged(_receivedConfiguration, _receivedConfigurationChanges));
                        break;

                    // The denial is reported against the client's own last request, not against
                    // _receivedConfiguration. With no stored request no event is raised, and the
                    // request is cleared in both cases.
                    case GNSSPacketID.ConfigurationChangeDenied:
                        Log.Instance(this).Debug("Receiver Configuration change denied received");
                        ReceiverConfiguration receiverConfiguration = _requestedConfiguration;
                        if (receiverConfiguration != null)
                        {
                            ReceiverConfigurationChangeset receiverConfigurationChangeset = DetermineChanges(receiverConfiguration, _cachedConfiguration);
                            OnConfigurationChangeDenied(new ReceiverConfigurationDenied(receiverConfiguration, receiverConfigurationChangeset));
                        }
                        _requestedConfiguration = null;
                        break;
                    case GNSSPacketID.OperationRequestDenied:
                        Log.Instance(this).Debug("Operation request denied received.");
                        OnOperationRequestDenied(new ReceiverOperationDenied());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Each Publish method copies the delegate to a local before testing it, so an unsubscribe
        /// on another thread cannot null it between the test and the call. Null arguments are
        /// dropped without raising.
        /// </summary>
        private void PublishServerErrorOccurred(ServerError disconnect)
        {
            if (disconnect == null)
            {
                return;
            }

            var handler = this.ServerErrorOccurred;
            if (handler != null)
            {
                handler(disconnect);
            }
        }

        private void PublishConnected(ReceiverDetails details)
        {
            if (details == null)
            {
                return;
            }

            var handler = this.Connected;
            if (handler != null)
            {
                handler(details);
            }
        }
        /// <summary>
        /// This method and PublishConnectFailed raise their events even when the argument is null.
        /// </summary>
        private void PublishDisconnected(ReceiverDisconnect reason)
        {
            var handler = this.Disconnected;
            if (handler != null)
            {
                handler(reason);
            }
        }
        private void PublishConnectFailed(ReceiverConnectFailed failure)
        {
            var handler = this.ConnectFailed;
            if (handler != null)
            {
                handler(failure);
            }
        }

        private void PublishHardwareStatusReceived(HardwareStatus hardwareStatus)
        {
            if (hardwareStatus == null)
            {
                return;
            }
            var handler = this.HardwareStatusReceived;
            if (handler != null)
            {
                handler(hardwareStatus);
            }
        }
        private void PublishWeekTimeReceived(WeekTime weekTime)
        {
            if (weekTime == null)
            {
                return;
            }
            var handler = this.WeekTimeReceived;
            if (handler != null)
            {
                handler(weekTime);
            }
        }
        private void PublishTrackingStateReceived(TrackingState trackingState)
        {
            if (trackingState == null)
            {
                return;
            }
            var handler = this.TrackingStateReceived;
            if (handler != null)
            {
                handler(trackingState);
            }
        }
        private void PublishPositionSolutionReceived(PositionSolution posvel)
        {
            if (posvel == null)
            {
                return;
            }
            var handler = this.PositionSolutionReceived;
            if (handler != null)
            {
                handler(posvel);
            }
        }

        private void PublishRTCStatusReceived(RTCStatus rtcStatus)
        {
            if (rtcStatus == null)
            {
                return;
            }
            var handler = this.RTCStatusReceived;
            if (handler != null)
            {
                handler(rtcStatus);
            }
        }

        private void PublishInternetStatusReceived(RTCStatusInternet internetStatus)
        {
            if (internetStatus == null)
            {
                return;
            }
            var handler = this.InternetStatusReceived;
            if (handler != null)
            {
                handler(internetStatus);
            }
        }

        private void PublishOmniSTARStatusReceived(RTCStatusOmniSTAR omniSTARStatus)
        {
            if (omniSTARStatus == null)
            {
                return;
            }
            var handler = this.OmniSTARStatusReceived;
            if (handler != null)
            {
                handler(omniSTARStatus);
            }
        }

        private void PublishSBASStatusReceived(RTCStatusSBAS sbasStatus)
        {
            if (sbasStatus == null)
            {
                return;
            }
            var handler = this.SBASStatusReceived;
            if (handler != null)
            {
                handler(sbasStatus);
            }
        }

        private void PublishITRFEpochStatusReceived(RTCStatusITRFEpoch epochStatus)
        {
            if (epochStatus == null)
            {
                return;
            }
            var handler = this.ITRFEpochStatusReceived;
            if (handler != null)
            {
                handler(epochStatus);
            }
        }

        private void PublishRTXSubscriptionStatusReceived(RTXSubscriptionStatus rtxSubscriptionStatus)
        {
            if (rtxSubscriptionStatus == null)
            {
                return;
            }
            var handler = this.RTXSubscriptionStatusReceived;
            if (handler != null)
            {
                handler(rtxSubscriptionStatus);
            }
        }

        private void PublishUserPermissionRequired(UserPermission permission)
        {
        }
        private void PublishConfigurationChanging(ReceiverConfigurationChanging destination)
        {
            if (destination == null)
            {
                return;
            }
            var handler = this.ConfigurationChanging;
            if (handler != null)
            {
                handler(destination);
            }
        }

        private void PublishConfigurationChanged(ReceiverConfigurationChanged current)
        {
            if (current == null)
            {
                return;
            }
            var handler = this.ConfigurationChanged;
            if (handler != null)
            {
                handler(current);
            }
        }

        private void PublishConfigurationChangeDenied(ReceiverConfigurationDenied denial)
        {
            if (denial == null)
            {
                return;
            }
            var handler = this.ConfigurationChangeDenied;
            if (handler != null)
            {
                handler(denial);
            }
        }

        private void PublishOperationOccurring(ReceiverOperationOccurring occurring)
        {
            if (occurring == null)
            {
                return;
            }
            var handler = this.OperationOccurring;
            if (handler != null)
            {
                handler(occurring);
            }
        }

        private void PublishOperationOccurred(ReceiverOperationOccurred occurred)
        {
            if (occurred == null)
            {
                return;
            }
            var handler = this.OperationOccurred;
            if (handler != null)
            {
                handler(occurred);
            }
        }

        private void PublishOperationRequestDenied(ReceiverOperationDenied denied)
        {
            if (denied == null)
            {
                return;
            }
            var handler = this.OperationRequestDenied;
            if (handler != null)
            {
                handler(denied);
            }
        }

        /// <summary>
        /// The state becomes Connected before the event, so handlers see IsConnected as true. The
        /// state changes even when details is null and no event is raised.
        /// </summary>
        private void OnConnected(ReceiverDetails details)
        {
            Details = details;
            _receiverConnectionState = ConnectionState.Connected;
            PublishConnected(details);
        }

        /// <summary>
        /// Does its work only while the state is neither Disconnecting nor Disconnected. The first
        /// caller moves the state to Disconnecting, schedules the close and raises Disconnected;
        /// later callers return at once.
        /// </summary>
        private void OnDisconnected(ReceiverDisconnect reason)
        {
            if (_receiverConnectionState == ConnectionState.Disconnecting || _receiverConnectionState == ConnectionState.Disconnected)
            {
                return;
            }
            _receiverConnectionState = ConnectionState.Disconnecting;
            Log.Instance(this).Debug("Disconnecting from the server due to the receiver being disconnected");
            DisconnectFromServer();
            PublishDisconnected(reason);
        }
        /// <summary>
        /// Uses the same guard as OnDisconnected, so a session reports only whichever of
        /// Disconnected or ConnectFailed comes first.
        /// </summary>
        private void OnConnectFailed(ReceiverConnectFailed failure)
        {
            if (_receiverConnectionState == ConnectionState.Disconnecting || _receiverConnectionState == ConnectionState.Disconnected)
            {
                return;
            }
            _receiverConnectionState = ConnectionState.Disconnecting;
            Log.Instance(this).Debug("Disconnecting from the server due to a failure to connect to the receiver");
            DisconnectFromServer();
            PublishConnectFailed(failure);
        }

        /// <summary>
        /// Each On...Received method stores the snapshot before publishing, so the property already
        /// holds the new value when handlers run.
        /// </summary>
        private void OnHardwareStatusReceived(HardwareStatus hardwareStatus)
        {
            HardwareStatus = hardwareStatus;
            PublishHardwareStatusReceived(hardwareStatus);
        }
        private void OnWeekTimeReceived(WeekTime weekTime)
        {
            WeekTime = weekTime;
            PublishWeekTimeReceived(weekTime);
        }
        private void OnTrackingStateReceived(TrackingState trackingState)
        {
            TrackingState = trackingState;
            PublishTrackingStateReceived(trackingState);
        }
        private void OnPositionSolutionReceived(PositionSolution positionSolution)
        {
            PositionSolution = positionSolution;
            PublishPositionSolutionReceived(positionSolution);
        }

        private void OnRTCStatusReceived(RTCStatus rtcStatus)
        {
            RTCStatus = rtcStatus;
            PublishRTCStatusReceived(rtcStatus);
        }

        private void OnInternetStatusReceived(RTCStatusInternet internetStatus)
        {
            InternetStatus = internetStatus;
            PublishInternetStatusReceived(internetStatus);
        }
        private void OnOmniSTARStatusReceived(RTCStatusOmniSTAR omnistarStatus)
        {
            OmniSTARStatus = omnistarStatus;
            PublishOmniSTARStatusReceived(omnistarStatus);
        }
        private void OnSBASStatusReceived(RTCStatusSBAS sbasStatus)
        {
            SBASStatus = sbasStatus;
            PublishSBASStatusReceived(sbasStatus);
        }

        private void OnITRFEpochStatusReceived(RTCStatusITRFEpoch itrfEpochStatus)
        {
            ITRFEpochStatus = itrfEpochStatus;
            PublishITRFEpochStatusReceived(itrfEpochStatus);
        }
        private void OnRTXSubscriptionStatusReceived(RTXSubscriptionStatus rtxSubscriptionStatus)
        {
            RTXSubscriptionStatus = rtxSubscriptionStatus;
            PublishRTXSubscriptionStatusReceived(rtxSubscriptionStatus);
        }

        private void OnUserPermissionRequired(UserPermission permission)
        {
            ServiceResponder.UserPermissionResponse(permission.Identifier);
        }

        /// <summary>
        /// While connected, a change to the configuration already cached is not published; while
        /// not connected it is always published.
        /// </summary>
        private void OnConfigurationChanging(ReceiverConfigurationChanging destination)
        {
            if (IsConnected == true)
            {
                if (Object.Equals(_cachedConfiguration, destination.Attempted) == true)
                {
                    return;
                }
            }
            PublishConfigurationChanging(destination);
        }

        /// <summary>
        /// The pending change is cleared first, whether or not anything is published. While
        /// connected, a new configuration equal to the cache leaves both the cache and subscribers
        /// untouched; otherwise the cache is replaced and ConfigurationChanged is raised.
        /// </summary>
        private void OnConfigurationChanged(ReceiverConfigurationChanged changed)
        {
            _receivedConfiguration = null;
            _receivedConfigurationChanges = ReceiverConfigurationChangeset.None;

            if (IsConnected == true)
            {
                if (Object.Equals(_cachedConfiguration, changed.Current) == true)
                {
                    return;
                }
            }

            _cachedConfiguration = changed.Current;
            PublishConfigurationChanged(changed);
        }

        /// <summary>
        /// Clears any pending change kept from ConfigurationChanging before the denial is reported.
        /// </summary>
        private void OnConfigurationChangeDenied(ReceiverConfigurationDenied denial)
        {
            _receivedConfiguration = null;
            _receivedConfigurationChanges = ReceiverConfigurationChangeset.None;
            PublishConfigurationChangeDenied(denial);
        }

        private void OnOperationOccurring(ReceiverOperationOccurring occurring)
        {
            PublishOperationOccurring(occurring);
        }

        private void OnOperationOccurred(ReceiverOperationOccurred occurred)
        {
            PublishOperationOccurred(occurred);
        }

        private void OnOperationRequestDenied(ReceiverOperationDenied denied)
        {
            PublishOperationRequestDenied(denied);
        }

        /// <summary>
        /// Logs on timeout and does not throw. With waitTimeMS of -1 it never times out, and the
        /// caller checks the authorization state afterwards instead of this result.
        /// </summary>
        private void WaitForResponse(EventWaitHandle eventHandle, int waitTimeMS)
        {
            if (eventHandle.WaitOne(waitTimeMS, false) == false)
            {
                Log.Instance(this).Debug("A response from the server to fulfil this request, timed out.");
            }
        }

        /// <summary>
        /// Runs on a timer thread when a ping has gone unanswered for _pingResponseTimerInterval.
        /// It releases any blocked Connect and then raises a Timeout server error.
        /// </summary>
        private void OnPingResponseExpired(object stateInfo)
        {
            lock (_pingResponseAccess)
            {
                // A reply that arrived just before this callback has already set the timer to
                // null.
                if (_pingResponseTimer == null)
                {
                    Log.Instance(this).Debug("OnPingResponseExpired fired unexpectedly.");
                    return;
                }

                if (_pingResponseTimer != null)
                {
                    _pingResponseTimer.Dispose();
                    _pingResponseTimer = null;
                }
                // With the connection already gone there is nothing left to time out.
                if (_serverConnection == null)
                {
                    return;
                }

                ReleaseWaitingResponses();
                Log.Instance(this).Debug("Server is not responding, disconnecting...");
            }

            // Raised after the lock is released, so subscribers and the disconnect run without
            // holding _pingResponseAccess.
            OnServerErrorOccurred(ServerErrorType.Timeout);
        }

        /// <summary>
        /// Fires once after the connection has stayed idle for _idleTimerInterval. It sends one
        /// ping and starts the reply timer unless a ping is already outstanding or the connection
        /// is gone. On every path the idle timer field ends up null, so the next ping needs a new
        /// idle notice.
        /// </summary>
        private void OnIdleTimerExpired(object stateInfo)
        {
            try
            {
                lock (_pingResponseAccess)
                {
                    if (_pingResponseTimer != null)
                    {
                        if (_idleTimer != null)
                        {
                            _idleTimer.Dispose();
                            _idleTimer = null;
                        }
                        return;
                    }

                    if (_idleTimer == null)
                    {
                        Log.Instance(this).Debug("OnIdleTimerExpired fired unexpectedly.");
                        return;
                    }

                    NetworkConnection connection = _serverConnection;
                    if (connection == null)
                    {
                        if (_idleTimer != null)
                        {
                            _idleTimer.Dispose();
                            _idleTimer = null;
                        }
                        return;
                    }

                    Log.Instance(this).Debug("Sending ping to server...");
                    connection.SendData(PacketConverter.ToPacket(SystemPacketID.Ping));
                    // Example: idle notice at 0 s, ping at 10 s, and with no reply by 20 s
                    // OnPingResponseExpired raises Timeout.
                    _pingResponseTimer = new Timer(OnPingResponseExpired, null, _pingResponseTimerInterval, -1);

                    if (_idleTimer != null)
                    {
                        _idleTimer.Dispose();
                        _idleTimer = null;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Instance(this).Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Only an idle notice matters, and only one idle timer exists at a time. A NotIdle notice
        /// does not cancel the timer; received bytes do that in OnDataReceived.
        /// </summary>
        private void OnIdleStatusChanged(IdleStatus status)
        {
            if (status == IdleStatus.NotIdle)
            {
                return;
            }

            if (_idleTimer != null)
            {
                return;
            }
            _idleTimer = new Timer(OnIdleTimerExpired, null, _idleTimerInterval, -1);
        }

        /// <summary>
        /// Stops the work queue, releases a Connect that may be waiting for authorization, and
        /// reports an unexpected end as a Timeout server error.
        /// </summary>
        private void OnEndOfConnection(bool unexpected)
        {
            Log.Instance(this).TraceFormat("[GNSSEngine] OnEndOfConnection called. Unexpected: {0}", unexpected);
            if (_dataObjectQueue != null)
            {
                _dataObjectQueue.Stop();
            }

            // A connection that ends before the authorization reply would otherwise leave Connect
            // waiting, since its wait has no time limit.
            ReleaseWaitingResponses();

            if (unexpected == true)
            {
                OnServerErrorOccurred(ServerErrorType.Timeout);
            }
        }

        /// <summary>
        /// Sets the event without granting authorization, so a woken Connect fails its
        /// CheckAuthorization.
        /// </summary>
        private void ReleaseWaitingResponses()
        {
            _authorizeEvent.Set();
        }

        /// <summary>
        /// Has a side effect: when not authorized, it raises a NotAuthorized server error, which
        /// ends an active session, and then returns false.
        /// </summary>
        private bool CheckAuthorization()
        {
            if (HasAuthorization == false)
            {
                this.OnServerErrorOccurred(ServerErrorType.NotAuthorized);
            }
            return HasAuthorization;
        }

        /// <summary>
        /// Ignored once a disconnect has begun. Otherwise it publishes ServerErrorOccurred and ends
        /// the session by state: a connected receiver gets Disconnected with reason ServerError, a
        /// pending connect gets ConnectFailed with reason ServerError, and the server connection is
        /// closed.
        /// </summary>
        private void OnServerErrorOccurred(ServerErrorType errorType)
        {
            if (_receiverConnectionState == ConnectionState.Disconnecting || _receiverConnectionState == ConnectionState.Disconnected)
            {
                return;
            }
            Log.Instance(this).DebugFormat("A server error occurred, Error Type: {0}", errorType);

            PublishServerErrorOccurred(new ServerError(errorType));

            switch (_receiverConnectionState)
            {
                // OnDisconnected and OnConnectFailed already schedule a close; the extra
                // DisconnectFromServer call returns early in OnDisconnectFromServer once the first
                // job has cleared the connection.
                case ConnectionState.Connected: OnDisconnected(new ReceiverDisconnect(DisconnectedReason.ServerError)); DisconnectFromServer(); break;
                case ConnectionState.Connecting: OnConnectFailed(new ReceiverConnectFailed(ConnectFailedReason.ServerError)); DisconnectFromServer(); break;
                case ConnectionState.Disconnecting:
                case ConnectionState.Disconnected: DisconnectFromServer(); break;
                // Reached only for a value outside the four enum members; the connection is closed
                // before the exception is thrown.
                default: DisconnectFromServer(); throw new NotImplementedException("Unknown receiver connection state");
            }
        }

        /// <summary>
        /// The close runs on a thread-pool thread, not the caller's thread; callers include the
        /// connection's own callbacks and timer threads. Code that follows a call here cannot
        /// assume the connection is already closed.
        /// </summary>
        private void DisconnectFromServer()
        {
            ThreadPool.QueueUserWorkItem(state => OnDisconnectFromServer());
        }

        private void OnDisconnectFromServer()
        {
            // Clears the stored request so it is not sent again by the next Connect.
            _requestedConfiguration = null;

            // The field is swapped to null first, so a second run of this job finds null and
            // returns.
            NetworkConnection connection = _serverConnection;
            _serverConnection = null;

            if (connection == null)
            {
                return;
            }

            Log.Instance(this).Debug("Disconnecting from the server...");
            // Handlers are detached before Close, so any notices the close raises do not reach
            // this engine.
            connection.EndOfConnection -= OnEndOfConnection;
            connection.IdleStatusChanged -= OnIdleStatusChanged;
            connection.DataReceived -= OnDataReceived;
            connection.Close();
            connection.Dispose();
            connection = null;
            Log.Instance(this).Debug("Disconnected from the server.");
            // Set only after the connection is closed and disposed; until then the state stays
            // Disconnecting and further error or disconnect notices are ignored.
            _receiverConnectionState = ConnectionState.Disconnected;
        }

        /// <summary>
        /// Compares the two configurations' ReceiverSettings and RealtimeSettings with
        /// Object.Equals, which is true when both are null, false when only one is null, and
        /// otherwise defers to Equals. A null configuration counts as having both settings null.
        /// </summary>
        private ReceiverConfigurationChangeset DetermineChanges(ReceiverConfiguration first, ReceiverConfiguration second)
        {
            ReceiverSettings receiverSettingsFirst = null;
            RealtimeSettings realtimeSettingsFirst = null;
            ReceiverSettings receiverSettingsSecond = null;
            RealtimeSettings realtimeSettingsSecond = null;

            ReceiverConfigurationChangeset changeset = ReceiverConfigurationChangeset.None;

            if (first != null)
            {
                receiverSettingsFirst = first.ReceiverSettings;
                realtimeSettingsFirst = first.RealtimeSettings;
            }
            if (second != null)
            {
                receiverSettingsSecond = second.ReceiverSettings;
                realtimeSettingsSecond = second.RealtimeSettings;
            }

            // Example: equal ReceiverSettings and different RealtimeSettings give RealtimeSettings
            // alone; if both differ, the result is ReceiverSettings | RealtimeSettings.
            changeset |= (Object.Equals(receiverSettingsFirst, receiverSettingsSecond) == true) ? ReceiverConfigurationChangeset.None : ReceiverConfigurationChangeset.ReceiverSettings;
            changeset |= (Object.Equals(realtimeSettingsFirst, realtimeSettingsSecond) == true) ? ReceiverConfigurationChangeset.None : ReceiverConfigurationChangeset.RealtimeSettings;


            return changeset;
        }

        /// <summary>
        /// Connecting is the zero value, so a new engine's state reads Connecting before any
        /// Connect is made.
        /// </summary>
        private enum ConnectionState
        {
            Connecting,
            Connected,
            Disconnecting,
            Disconnected
        }
    }
}
