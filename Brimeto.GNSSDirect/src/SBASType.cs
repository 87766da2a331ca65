using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.SBASType indicates the SBAS currently in use
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.SBASStatus"/>
	[CLSCompliant(true)]
	public enum SBASType
	{
		/// <summary>
		/// No SBAS corrections.
		/// </summary>
		Invalid = 0x00,

		/// <summary>
		/// WAAS; N122 = 1
		/// </summary>
		WAAS = 0x01,

		/// <summary>
		/// EGNOS; N122 = 2
		/// </summary>
		EGNOS = 0x02,

		/// <summary>
		/// MSAS; N122 = 3
		/// </summary>
		MSAS = 0x03,

		/// <summary>
		/// QZSS; N122 = 4
		/// </summary>
		QZSS = 0x04,

		/// <summary>
		/// GAGAN; N122 = 5
		/// </summary>
		GAGAN = 0x05,

		/// <summary>
		/// SDCM; N122 = 6
		/// </summary>
		SDCM = 0x06
	}
}
