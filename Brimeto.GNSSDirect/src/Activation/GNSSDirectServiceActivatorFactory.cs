using Brimeto.GNSSDirect.Internal.Activation;
using Brimeto.GNSSDirect.Internal.Activation.WinDesk;
namespace Brimeto.GNSSDirect.Activation {

    /// <summary>
    /// Provides static access to a service activator instance for a platform.
    /// </summary>
    public static class GNSSDirectServiceActivatorFactory {

        /// <summary>
        /// Gets a new instance of a GNSSDirectServiceActivator.
        /// </summary>
        /// <returns>A new instance of a GNSSDirectServiceActivator.</returns>
        public static IGNSSDirectServiceActivator Create () {
            // 250 ms is the polling interval and also the pause before reporting a located server.
            return new GNSSDirectServiceActivator(new WinDeskProcessHandler(), 250);
        }

    }
}
