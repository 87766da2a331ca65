using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.RTCStatusOmniSTAR is a data structure containing RTC OmniSTAR source statistics.
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.OmniSTARStatus"/>
	[CLSCompliant(true)]
	public sealed class RTCStatusOmniSTAR
	{
        /// <summary>
        /// Copy Constructor
        /// </summary>
        public RTCStatusOmniSTAR(RTCStatusOmniSTAR other)
        {
            // SVID, DataRate and SNR have no status numbers beside them; they apply to the Custom
            // satellite.
            if (other == null)
            {
                throw new ArgumentNullException();
            }

            Status = other.Status;
            Service = other.Service;
            SVID = other.SVID;
            FrequencyHz = other.FrequencyHz;
            DataRate = other.DataRate;
            SNR = other.SNR;
        }

        /// <summary>
        /// Constructor
        /// </summary>
		internal RTCStatusOmniSTAR()
		{
		    Service = OmniSTARServiceType.Off;
            Status = OmniSTARStatusType.None;
		    SVID = 0;
		    FrequencyHz = 0;
		    DataRate = 0;
		    SNR = 0.0;
		}

		/// <summary>
		/// The current OmniSTAR service type.
		/// </summary>
		public OmniSTARServiceType Service { get; internal set; }		//N046

        /// <summary>
		/// OmniSTAR acquisition status
		/// </summary>
		public OmniSTARStatusType Status { get; internal set; }			//N047

        /// <summary>
        /// OmniSTAR satellite ID (PRN) being used for a Custom satellite
        /// </summary>
        public byte SVID { get; internal set; }

        /// <summary>
        /// OmniSTAR satellite frequency in Hertz being used for a Custom satellite
        /// </summary>
        public long FrequencyHz { get; internal set; }				//N048

        /// <summary>
        /// OmniSTAR satellite data rate in cycles per second being used for a Custom satellite
        /// </summary>
        public int DataRate { get; internal set; }

        /// <summary>
        /// OmniSTAR satellite SNR
        /// </summary>
        public double SNR { get; internal set; }
	}
}
