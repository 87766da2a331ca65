using System;
using System.Collections.ObjectModel;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// Class to contain RTCOverRTX subscription data
    /// </summary>
    [CLSCompliant(true)]
    public class RTXSubscriptionStatus
    {
        /// <summary>
        /// RTC Subscriptions
        /// </summary>
        public ReadOnlyCollection<RTCStatusRTXSubscription> Subscriptions { get; private set; }

        /// <summary>
        /// The collection is stored as given; a null stays null.
        /// </summary>
        internal RTXSubscriptionStatus(ReadOnlyCollection<RTCStatusRTXSubscription> subscriptions)
        {
            Subscriptions = subscriptions;
        }
    }
}
