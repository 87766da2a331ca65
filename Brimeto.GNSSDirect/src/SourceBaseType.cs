using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Type of correction-server source:
	/// <list type="bullet">
	/// <item><description>Auto</description></item>
	/// <item><description>SingleBase</description></item>
	/// <item><description>VRS (virtual reference station)</description></item>
	/// </list>.
	/// </summary>
	[CLSCompliant(true)]
	public enum SourceBaseType
	{
		/// <summary>
		/// Automatically selected.
		/// </summary>
		Auto = 0x0000,

		/// <summary>
		/// From a single base correction source.
		/// </summary>
		SingleBase = 0x0001,

		/// <summary>
		/// From a virtual reference station correction source.
		/// </summary>
		VRS = 0x0002
	}
}
