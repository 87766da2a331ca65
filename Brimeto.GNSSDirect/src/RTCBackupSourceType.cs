using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// RTC Backup source types
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.Configuration"/>
	[CLSCompliant(true)]
	public enum RTCBackupSourceType
	{
		/// <summary>
		/// No backup source being used.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Probable future use.
		/// </summary>
		Unknown = 0x0001,

		/// <summary>
		/// SBAS being used as the RTC backup source.
		/// </summary>
		SBAS = 0x0002
	}
}
