using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Describes a receiver's ID and version information.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverInfo
	{
		/// <summary>
		/// Gets the unique ID of this unit.
		/// </summary>
		public string DeviceID { get; internal set; }

		/// <summary>
		/// Gets the unique serial number of this unit.
		/// </summary>
		public string SerialID { get; internal set; }

		/// <summary>
		/// Gets the firmware version information of this unit.
		/// </summary>
		public VersionInfo ProductVersion { get; internal set; }

		/// <summary>
		/// Returns true if the device is running an alpha/beta version of firmware, false otherwise.
		/// </summary>
		public bool AlphaBetaFirmware { get; internal set; }

		/// <summary>
		/// Gets the alpha/beta version information of this unit. Returns null if not running an alpha/beta firmware.
		/// </summary>
		public VersionInfo AlphaBetaVersion { get; internal set; }

		/// <summary>
		/// Shallow copy: the two VersionInfo references are shared with the source, not duplicated.
		/// </summary>
		public ReceiverInfo(ReceiverInfo other)
		{
			// A null source is rejected before any field is read.
			if (other == null)
			{
				throw new ArgumentNullException();
			}

			DeviceID = other.DeviceID;
			SerialID = other.SerialID;
			ProductVersion = other.ProductVersion;
			AlphaBetaFirmware = other.AlphaBetaFirmware;
			// AlphaBetaVersion is expected to be null when AlphaBetaFirmware is false; this copy
			// keeps whatever pair the source holds.
			AlphaBetaVersion = other.AlphaBetaVersion;
		}

		#region Constructors

		/// <summary>
		/// Constructs a <see cref="ReceiverInfo"/> instance.
		/// </summary>
		internal ReceiverInfo()
		{
		}

		#endregion
	}
}
