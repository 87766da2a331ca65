using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Type of meaningful position solution.
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.PositionSolution"/>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.PositionSolution"/>
	[CLSCompliant(true)]
	public enum PositionSolutionModeType
	{
		/// <summary>
		/// No valid position solution is available.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Old position message received. Should not use.
		/// </summary>
		Old = 0x0001,

		/// <summary>
		/// Only clock information is available.
		/// </summary>
		ClockOnly = 0x0002,

		/// <summary>
		/// There is latitude and longitude information.
		/// </summary>
		LatLon = 0x0003,

		/// <summary>
		/// Complete position information is available.
		/// </summary>
		LatLonAlt = 0x0004
	}
}
