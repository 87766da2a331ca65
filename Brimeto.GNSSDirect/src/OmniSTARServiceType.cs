using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// An OmniSTAR service available
    /// </summary>
    /// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.Configuration"/>
	[CLSCompliant(true)]
	public enum OmniSTARServiceType
	{
		/// <summary>
		/// OmniSTAR service is turned off.
		/// </summary>
		Off = 0x0000,

		/// <summary>
		/// OmniSTAR One Constellation (RTX).
		/// </summary>
		RTX = 0x0008,
	}
}
