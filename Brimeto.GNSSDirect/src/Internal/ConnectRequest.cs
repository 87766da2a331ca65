/*
 * Wraps the URI to connect to. The constructor rejects null, but internal code can still replace
 * ConnectionUri afterwards.
 */
using System;

namespace Brimeto.GNSSDirect.Internal
{
    internal class ConnectRequest
    {
        public Uri ConnectionUri { get; internal set; }

        public ConnectRequest(Uri connectionInfo)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException();

            ConnectionUri = connectionInfo;

        }
    }
}
