using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Type of Internet server to use for corrections.
	/// </summary>
	[CLSCompliant(true)]
	public enum InternetServerType
	{
		/// <summary>
		/// No server.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// The Direct server.
		/// </summary>
		Direct = 0x0001,

		/// <summary>
		/// A general NTRIP server.
		/// </summary>
		NTRIP = 0x0002,

		/// <summary>
		/// RTCM over RTX server.
		/// </summary>
		RTX = 0x0003
	}
}
