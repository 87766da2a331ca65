using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Which parts of the receiver configuration are changed.
	/// </summary>
	[CLSCompliant(true)]
	[Flags]
	public enum ReceiverConfigurationChangeset
	{
		/// <summary>
		/// Nothing changed.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// The receiver settings changed.
		/// </summary>
		ReceiverSettings = 0x0001,

		/// <summary>
		/// The realtime settings changed.
		/// </summary>
		RealtimeSettings = 0x0002
	}
}
