using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// RTC source types
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.Configuration"/>
	[CLSCompliant(true)]
	public enum RTCSourceType
	{
		/// <summary>
		/// No RTC source being used.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Probable future use.
		/// </summary>
		Unknown = 0x0001,

		/// <summary>
		/// RTCM corrections are being delivered by the Internet server or RTX server.
		/// </summary>
		Internet = 0x0002,

		/// <summary>
		/// RTCM corrections are being delivered by an OmniSTAR service.
		/// </summary>
		OmniSTAR = 0x0003,

		/// <summary>
		/// RTCM corrections are being delivered by an SBAS satellite.
		/// </summary>
		SBAS = 0x0004,

		/// <summary>
		/// OmniSTAR being used as the backup to Internet.
		/// </summary>
		OmniSTAR_and_Internet = 0x0005
	}
}
