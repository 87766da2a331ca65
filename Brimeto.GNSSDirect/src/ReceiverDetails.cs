using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Holds the detailed information of a receiver.
	/// </summary>
	[CLSCompliant(true)]
	public class ReceiverDetails
	{
		#region PublicProperties

		/// <summary>
		/// Gets the version information about a receiver.
		/// </summary>
		public ReceiverInfo Info { get; private set; }

		/// <summary>
		/// Gets the capabilities of a receiver.
		/// </summary>
		public ReceiverCapabilities Capabilities { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a <see cref="ReceiverDetails"/> instance.
		/// </summary>
		/// <param name="info">The info of this receiver</param>
		/// <param name="capabilities">The capabilities of this receiver</param>
		internal ReceiverDetails(ReceiverInfo info, ReceiverCapabilities capabilities)
		{
			// Both references are stored as given, without copying or null checks, so the caller's
			// instances are shared.
			this.Info = info;
			this.Capabilities = capabilities;
		}

		#endregion
	}
}
