using System;

namespace Brimeto.GNSSDirect
{
	#region TectonicPlateType

	/// <summary>
	/// Types of Earth tectonic plates
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.Configuration"/>
	[CLSCompliant(true)]
	public enum TectonicPlateType : byte
	{
		/// <summary>
		/// Automatically determine the plate to be used based on the location.
		/// </summary>
		Auto = 0x00
	}
	#endregion
}
