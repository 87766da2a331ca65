using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.OmniSTARStatusType indicates the current OmniSTAR status
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.OmniSTARStatus"/>
	[CLSCompliant(true)]
	public enum OmniSTARStatusType
	{
		/// <summary>
		/// No OmniSTAR status.
		/// </summary>
		None = 0,

		/// <summary>
		/// OmniSTAR engine is off.
		/// </summary>
		Off,

		/// <summary>
		/// OmniSTAR engine is searching for its satellite.
		/// </summary>
		Searching,

		/// <summary>
		/// OmniSTAR engine has acquired its satellite.
		/// </summary>
		Acquired,
	}
}
