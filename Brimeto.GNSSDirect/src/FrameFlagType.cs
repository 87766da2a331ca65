using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Selects Local Site, ITRF current epoch, or ITRF fixed epoch
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.Configuration"/>
	[CLSCompliant(true)]
	[Flags]
	public enum FrameFlagType : byte
	{
		/// <summary>
		/// Local site frame being used
		/// </summary>
		LocalSite = 0x00,

		/// <summary>
		/// ITRF frame with the current epoch
		/// </summary>
		ITRFCurrentEpoch = 0x01,

		/// <summary>
		/// ITRF frame with a fixed epoch
		/// </summary>
		ITRFFixedEpoch = 0x02,

		/// <summary>
		/// Unknown frame
		/// </summary>
		Unknown = 0x04
	}
}
