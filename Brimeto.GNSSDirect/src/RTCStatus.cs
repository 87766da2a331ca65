using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.RTCStatus is a data structure containing general RTC source information.
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.RTCStatus"/>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.InternetStatus"/>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.OmniSTARStatus"/>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.SBASStatus"/>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.ITRFEpochStatus"/>
	[CLSCompliant(true)]
	public sealed class RTCStatus
	{
		/// <summary>
		/// -1 is the value for an age that has not been reported yet.
		/// </summary>
		private RTCStatus()
		{
			RTCAge = -1;
		}

        /// <summary>
        /// Copy constructor
        /// </summary>
        public RTCStatus(RTCStatus other)
        {
            if (other == null)
            {
                throw new ArgumentNullException();
            }

            RTCAge = other.RTCAge;
        }

        /// <summary>
        /// The service-side reader builds instances with the reported age.
        /// </summary>
        internal RTCStatus(int rtcAge)
        {
            RTCAge = rtcAge;
        }

        /// <summary>
        /// Age of corrections being used
        /// </summary>
        public int RTCAge { get; private set; }		//N006
	}
}
