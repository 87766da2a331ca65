using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Type of Internet server error received by the receiver.
	/// </summary>
	[CLSCompliant(true)]
	public enum ServerErrorType
	{
		/// <summary>
		/// An unknown problem.
		/// </summary>
		Unknown,

		/// <summary>
		/// Timed out while waiting on the server to respond.
		/// </summary>
		Timeout,

		/// <summary>
		/// The Internet server has refused access to client.
		/// </summary>
		NotAuthorized,

		/// <summary>
		/// The old desktop version of GNSS Direct attempted to talk to the new GNSS Direct Service.
		/// </summary>
		ClientNotSupported
	}
}
