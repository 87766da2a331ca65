using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// The reason why a receiver failed to open or connect.
    /// </summary>
    [CLSCompliant(true)]
    public enum ConnectFailedReason
    {
        /// <summary>
        /// Some unknown error occurred.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The connection serial port could not be opened.
        /// </summary>
        FailedToOpen,
        /// <summary>
        /// The receiver could not be found after the serial port was opened.
        /// </summary>
        FailedToConnect,
        /// <summary>
        /// The attempt to connect to receiver or server timed out.
        /// </summary>
        TimeoutOccurred,
        /// <summary>
        /// The server URI sent to the server was invalid.
        /// </summary>
        BadUri,
        /// <summary>
        /// The server returned an error.
        /// </summary>
        ServerError,
    }
}
