using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Selection method for the OmniSTAR satellite.
	/// </summary>
	[CLSCompliant(true)]
	public enum OmniSTARSatelliteType
	{
		/// <summary>
		/// Engine will automatically select the best satellite for the user.
		/// </summary>
		Auto = 0x0000,

		/// <summary>
		/// Engine will use OmniSTAR's Customer Defined mode, and try to use the configured PRN, frequency and bitrate on start-up.
		/// </summary>
		Custom = 0x0001
	}
}
