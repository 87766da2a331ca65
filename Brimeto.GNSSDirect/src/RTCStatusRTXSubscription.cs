using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// Data structure containing object information for RTC-over-RTX subscriptions
    /// </summary>
    [CLSCompliant(true)]
    public sealed class RTCStatusRTXSubscription
    {
        /// <summary>
        /// Copy constructor
        /// </summary>
        private RTCStatusRTXSubscription(RTCStatusRTXSubscription other)
        {
            // Private, so outside callers cannot copy an instance; DateTime is a value type, so
            // the copy is complete.
            if (other == null)
            {
                throw new ArgumentNullException();
            }

            Type = other.Type;
            StartDate = other.StartDate;
            EndDate = other.EndDate;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal RTCStatusRTXSubscription(RTXSubscriptionType rtxType, DateTime startDate, DateTime endDate)
        {
            Type = rtxType;
            StartDate = startDate;
            EndDate = endDate;
        }

        /// <summary>
        /// Subscription type
        /// </summary>
        public RTXSubscriptionType Type { get; private set; }

        /// <summary>
        /// Starting date and time of the subscription. (UTC)
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Ending date and time of the subscription. (UTC)
        /// </summary>
        public DateTime EndDate { get; private set; }
    }
}
