using Brimeto.GNSSDirect.Activation;
using Brimeto.GNSSDirect.Internal.Activation.WinDesk;
using Brimeto.GNSSDirect.Internal.CommunicationClient;
using System;

namespace Brimeto.GNSSDirect.Internal.Activation
{
    ///<summary>
    /// Triggers a defined behaviour to activate the GNSS Direct server on a desktop platform
    ///</summary>
    internal class GNSSDirectServiceActivator : IGNSSDirectServiceActivator
    {
        /// <summary>
        /// Owns the registry lookup, the process launch and the wait loop; the activator only
        /// relays its events.
        /// </summary>
        private InternalLocator _locator;

        ///<summary>
        /// Invoked when the GNSS Direct server application has been activated (and is the current instance)
        ///</summary>
        ///<param name="serverlocation">The location of the current instance of the server</param>
        public event Action<Uri> Activated;
        protected virtual void OnActivated(Uri serverlocation)
        {
            // Copying the delegate first keeps a handler removed on another thread from causing a
            // null call between the check and the invoke.
            var handler = Activated;
            if (handler != null) handler(serverlocation);
        }

        ///<summary>
        /// Invoked if the activation of the server fails within a nominated or default timeout
        ///</summary>
        public event Action ActivationFailed;
        protected virtual void OnActivationFailed()
        {
            var handler = ActivationFailed;
            if (handler != null) handler();
        }

        ///<summary>
        /// Provides access to the instance of the server (if activated)
        ///</summary>
        public Uri ServerLocation
        {
            // The location is held by the locator, so this reads and writes the same value the
            // locator sets while polling.
            get { return _locator.ServerLocation; }

            // Setting this raises ServerLost for null or ServerLocated otherwise, after the
            // locator's sleep.
            private set { _locator.ServerLocation = value; }
        }

        public GNSSDirectServiceActivator(IProcessHandler processHandler, int sleepTime)
        {
            _locator = new InternalLocator(processHandler, sleepTime);
            // A constructor call never yields null, so this branch is not taken.
            if (_locator == null)
                return;

            // Both subscriptions are made once here; Activate only starts the search.
            _locator.ServerLocated += OnServerLocated;
            _locator.ServerLost += OnServerLost;
        }

        public void Activate()
        {
            // Activate blocks the calling thread until a server answers or Locate's timeout
            // has passed.
            if (_locator != null)
                _locator.Locate();
        }

        private void OnServerLocated(Uri serverlocation)
        {
            OnActivated(serverlocation);
        }

        private void OnServerLost()
        {
            OnActivationFailed();
        }

        private class InternalLocator : IGNSSDirectLocator
        {
            /// <summary>
            /// The sleep intervals that Locate waits for a started server: 30 s with the factory's 250 ms.
            /// </summary>
            private const int _timeoutIntervals = 120;

            private IProcessHandler _processHandler;
            private int _sleepTime;

            private RegistryAccessor _registryAccessor;
            private Uri _serverLocation;

            public event Action<Uri> ServerLocated;
            protected virtual void OnServerLocated(Uri serverLocation)
            {
                var handler = ServerLocated;
                if (handler != null) handler(serverLocation);
            }

            public event Action ServerLost;
            protected virtual void OnServerLost()
            {
                var handler = ServerLost;
                if (handler != null) handler();
            }

            public Uri ServerLocation
            {
                get { return _serverLocation; }
                set
                {
                    _serverLocation = value;
                    // Setting null reports the server as lost; any other value is reported as
                    // found after a pause of the configured sleep time.
                    if (_serverLocation == null)
                        OnServerLost();
                    else
                    {
                        // With the factory value of 250 this adds a quarter second before
                        // ServerLocated fires, on every successful probe.
                        System.Threading.Thread.Sleep(_sleepTime);
                        OnServerLocated(value);
                    }
                }
            }

            public InternalLocator(IProcessHandler processHandler, int sleepTime)
            {
                _processHandler = processHandler;
                _sleepTime = sleepTime;
                _registryAccessor = new RegistryAccessor();
            }

            public void Locate()
            {
                try
                {
                    // A successful probe also sets ServerLocation, so an already running server is
                    // reported without launching anything.
                    if (IsServerActive())
                        return; // we're already running and a server is there

                    // Clearing first means any address read afterwards was written by the newly
                    // started status application, not left over from an earlier run.
                    _registryAccessor.ClearServerUri();
                    _processHandler.StartGNSSStatus(true);

                    // Wait until the server communication protocol, nd server location is nominated in the registry.
                    Uri serverLocation = null;
                    // Polls every sleep interval; with 250 ms that is four registry reads a
                    // second, until the timeout of _timeoutIntervals intervals has passed.
                    DateTime timeout = DateTime.UtcNow.AddMilliseconds(_sleepTime * _timeoutIntervals);
                    while (serverLocation == null && DateTime.UtcNow < timeout)
                    {
                        System.Threading.Thread.Sleep(_sleepTime);
                        serverLocation = _registryAccessor.GetServerUri();
                    }

                    // Wait until the server is running and available
                    while (!IsServerActive())
                    {
                        // A null location reports the timeout as ServerLost, and so ActivationFailed.
                        if (DateTime.UtcNow >= timeout)
                        {
                            ServerLocation = null;
                            return;
                        }
                    }
                }
                catch(Exception)
                {
                    //If we catch an exception here then client activation will timeout
                }
            }

            /// <summary>
            /// Opens and immediately closes a connection to the address in the registry; any
            /// failure, including a missing address, counts as inactive.
            /// </summary>
            private bool IsServerActive()
            {
                try
                {
                    var serverUri = _registryAccessor.GetServerUri();
                    NetworkConnection listenerConnection = null;
                    listenerConnection = new NetworkConnection(serverUri);
                    listenerConnection.Dispose();

                    listenerConnection = null;
                    // Only reached after a successful connection, so the reported location has
                    // been shown to answer.
                    ServerLocation = serverUri;
                    return true;
                }
                catch (Exception)
                {
                    //If we catch an exception here then client activation will timeout
                }
                return false;
            }
        }

    }
}
