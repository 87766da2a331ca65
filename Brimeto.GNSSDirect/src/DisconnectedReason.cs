using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// The reason why an existing receiver has disconnected
    /// </summary>
    [CLSCompliant(true)]
    public enum DisconnectedReason
    {
        /// <summary>
        /// Some unknown error occurred.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The receiver disconnect for a normal reason.
        /// </summary>
        Normal,
        /// <summary>
        /// A timeout occurred and the disconnect was forced.
        /// </summary>
        TimeoutOccurred,
        /// <summary>
        /// The receiver has been Reset.
        /// Although this is a manual task that can be requested, this Disconnect reason for normal reasons.
        /// </summary>
        ReceiverReset,
        /// <summary>
        /// The receiver has been PowerDown.
        /// Although this is a manual task that can be requested, this Disconnect reason for normal reasons.
        /// </summary>
        ReceiverPowerDown,
        /// <summary>
        /// The server returned an error and the receiver was disconnected.
        /// </summary>
        ServerError,
    }
}
