using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// The reason why a receiver failed to open or connect.
    /// </summary>
    [CLSCompliant(true)]
    public class ReceiverConnectFailed
    {
        /// <summary>
        /// The reason why a receiver failed to open or connect.
        /// </summary>
        public ConnectFailedReason Reason { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reason">The reason why a receiver failed to open or connect.</param>
        internal ReceiverConnectFailed(ConnectFailedReason reason)
        {
            // Set only here; the reason cannot change after construction.
            Reason = reason;
        }
    }
}
