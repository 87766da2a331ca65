using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Describes a receiver capabilities
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverCapabilities
	{
		/// <summary>
		/// The receiver is capable of being powered off or off, and then quickly acquiring position.
		/// </summary>
		public bool PowerLevelCapable { get; internal set; }

		/// <summary>
		/// The receiver supports use of the internal antenna.
		/// </summary>
		public bool HasInternalAntenna { get; internal set; }

		/// <summary>
		/// The receiver has an external port for attaching an external antenna.
		/// </summary>
		public bool HasExternalAntenna { get; internal set; }

		/// <summary>
		/// A receiver capable of operating at more than 10 Hz.
		/// </summary>
		public bool MultiHzPositionsCapable { get; internal set; }

		/// <summary>
		/// The receiver is capable of using RTX corrections.
		/// </summary>
		public bool RTXCapable { get; internal set; }

		/// <summary>
		/// The receiver has a satellite for RTX and SBAS, such as a Zephyr products with Z (RTX and SBAS)
		/// </summary>
		public bool RTXSatelliteCapable { get; internal set; }

		/// <summary>
		/// Constructs a <see cref="ReceiverCapabilities"/> instance.
		/// </summary>
		/// <param name="other">capabilities</param>
		public ReceiverCapabilities(ReceiverCapabilities other)
		{
			// Null is rejected explicitly, unlike the other copy constructors that would fail on
			// the first field read.
			if (other == null)
			{
				throw new ArgumentNullException();
			}

			// All six flags are copied. A flag added to the class must also be added here, or
			// copies will silently default it to false.
			MultiHzPositionsCapable = other.MultiHzPositionsCapable;
			PowerLevelCapable = other.PowerLevelCapable;
			HasInternalAntenna = other.HasInternalAntenna;
			HasExternalAntenna = other.HasExternalAntenna;
			RTXCapable = other.RTXCapable;
			RTXSatelliteCapable = other.RTXSatelliteCapable;
		}

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="ReceiverCapabilities"/> instance.
		/// </summary>
		internal ReceiverCapabilities()
		{
		}
		#endregion
	}
}
