using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Indicates which SV Band is being used for a particular SBAS satellite.
	/// </summary>
	[CLSCompliant(true)]
	public enum SVBandType
	{
		/// <summary>
		/// No SV Band.
		/// </summary>
		None = 0x0,

		/// <summary>
		/// L1
		/// </summary>
		L1 = 0x1,

		/// <summary>
		/// L2
		/// </summary>
		L2 = 0x2,

		/// <summary>
		/// L5
		/// </summary>
		L5 = 0x3,

		/// <summary>
		/// G1
		/// </summary>
		G1 = 0x4,

		/// <summary>
		/// G2
		/// </summary>
		G2 = 0x5,

		/// <summary>
		/// G3
		/// </summary>
		G3 = 0x6,

		/// <summary>
		/// Galileo E1
		/// </summary>
		E1 = 0x7,

		/// <summary>
		/// Galileo E5a
		/// </summary>
		E5A = 0x8,

		/// <summary>
		/// Galileo E5b
		/// </summary>
		E5B = 0x9,

		/// <summary>
		/// Galileo E5AB
		/// </summary>
		E5AB = 0xA,

		/// <summary>
		/// Galileo E6
		/// </summary>
		E6 = 0xB,
       
    	/// <summary>
		/// BeiDou B1
		/// </summary>
		B1 = 0xC,

		/// <summary>
		/// BeiDou B2
		/// </summary>
		B2 = 0xD,

		/// <summary>
		/// BeiDou B3
		/// </summary>
		B3 = 0xE
	}
}
