using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Current error occurring while connecting to a server.
	/// </summary>
	[CLSCompliant(true)]
	public enum InternetConnectionError
	{
		/// <summary>
		/// No error.
		/// </summary>
		None = 0,

		/// <summary>
		/// No authorization for server type.
		/// </summary>
		NotAuthorised,

		/// <summary>
		/// The settings are not valid for the selected server type.
		/// </summary>
		InvalidSettings,

		/// <summary>
		/// Cannot open connection to a socket.
		/// </summary>
		CannotOpenConnection,

		/// <summary>
		/// The server is not responding.
		/// </summary>
		ServerNotResponding,

		/// <summary>
		/// Could not detect an Internet connection using the configured network settings. 
		/// </summary>
		NoNetworkAvailable,

		/// <summary>
		/// Connection to the server has dropped because an GNSS error has occurred (CRC, length, block, unknown packet).
		/// </summary>
		ConnectionDropped,

		/// <summary>
		/// Can't make connection to server until we have a valid position.
		/// </summary>
		WaitingForPosition,

		/// <summary>
		/// Unknown problem.
		/// </summary>
		Unknown,
	}
}
