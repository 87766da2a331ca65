using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Types of GNSS constellations
	/// </summary>
	[CLSCompliant(true)]
	public enum GNSSType
	{
		/// <summary>
		/// Invalid value
		/// </summary>
		Invalid = 0x00,

		/// <summary>
		/// GPS
		/// </summary>
		GPS = 0x01,

		/// <summary>
		/// SBAS
		/// </summary>
		SBAS = 2,

		/// <summary>
		/// GLONASS
		/// </summary>
		GLONASS = 0x03,

		/// <summary>
		/// Galileo
		/// </summary>
		Galileo = 0x04,

		/// <summary>
		/// QZSS
		/// </summary>
		QZSS = 0x05,

		/// <summary>
		/// BeiDou
		/// </summary>
		BeiDou = 0x06,

		/// <summary>
		/// OmniSTAR
		/// </summary>
		OmniSTAR = 0x07
	}
}
