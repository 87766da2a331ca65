using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Indicates if RTC ITRF Epoch settings should apply to RTX or RTCM data (or "All").
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.Configuration"/>
	[Flags]
	[CLSCompliant(true)]
	public enum ApplyFlagType
	{
		/// <summary>
		/// ApplyFlag not allowed; do not use.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// ApplyFlag for RTX data sources.
		/// </summary>
		RTX = 0x0001,

		/// <summary>
		/// ApplyFlag for All data sources.
		/// </summary>
		All = 0xFFFF
	}
}
