using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Type of operation performed on the receiver.
	/// </summary>
	[CLSCompliant(true)]
	public enum ReceiverOperationType
	{
		/// <summary>
		/// No operation.
		/// </summary>
		None = 0,

		/// <summary>
		/// Installing an option.
		/// </summary>
		InstallOption = 1,

		/// <summary>
		/// Resetting the receiver.
		/// </summary>
		Reset = 2,

		/// <summary>
		/// Powering down the receiver.
		/// </summary>
		PowerDown = 3
	}
}
