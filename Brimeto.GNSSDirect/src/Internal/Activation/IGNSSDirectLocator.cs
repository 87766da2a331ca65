using System;

// ReSharper disable once CheckNamespace

namespace Brimeto.GNSSDirect.Internal.Activation
{
    /// <summary>
    /// Finds the server; ServerLocation stays null until ServerLocated has been raised.
    /// </summary>
    internal interface IGNSSDirectLocator
    {
        /// <summary>
        /// Begin attempting to locate the server. 
        /// </summary>
        void Locate();

        /// <summary>
        /// Gets the server location, if it has been determined.
        /// </summary>
        Uri ServerLocation { get; }

        /// <summary>
        /// Occurs when a server has been successfully located.
        /// </summary>
        event Action<Uri> ServerLocated;

        /// <summary>
        /// Occurs when a server that was previous located is now no longer available.
        /// </summary>
        event Action ServerLost;
    }
}
