using System;

namespace Brimeto.GNSSDirect.Activation
{
    /// <summary>
    /// An activator determines the server's location and then attempts to activate the client by making a connection.
    /// </summary>
    public interface IGNSSDirectServiceActivator
    {
        /// <summary>
        /// Begin looking for the server and attempt to construct and activate the client.
        /// </summary>
        /// <remarks>
        /// <para>The activator's server location is updated if the server was already running, or when the server is
        /// started. If the server cannot be started, then the ActivationFailed event will be triggered instead.</para>
        /// </remarks>
        void Activate();

        /// <summary>
        /// Gets the current location of the server.
        /// </summary>
        /// <value>The current location or null.</value>
        Uri ServerLocation { get; }

        /// <summary>
        /// Occurs when final activation is successfully completed.
        /// </summary>
        /// <remarks>
        /// <para>This event is triggered after a client has logged in to the server or has checked that they are already logged in.</para>
        /// </remarks>
        event Action<Uri> Activated;

        /// <summary>
        /// Occurs when activation is in the process of failing.
        /// </summary>
        /// <remarks>
        /// <para>Activation can fail for a number of reasons. The most common cause is that the user has not given
        /// their credentials to the server, or has given bad credentials.</para>
        /// <para>This event occurs when the service identifies that activation has failed, but has not yet told the process to close.</para>
        /// </remarks>
        event Action ActivationFailed;
    }
}
