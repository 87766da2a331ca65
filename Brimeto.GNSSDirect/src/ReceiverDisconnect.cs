using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// The reason why an existing receiver has disconnected/
    /// </summary>
    [CLSCompliant(true)]
    public class ReceiverDisconnect
    {
        /// <summary>
        /// The reason why an existing receiver has disconnected/
        /// </summary>
        public DisconnectedReason Reason { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reason">
        /// The reason why an existing receiver has disconnected/
        /// </param>
        internal ReceiverDisconnect(DisconnectedReason reason)
        {
            // Set only here; the reason cannot change after construction.
            Reason = reason;
        }
    }
}
