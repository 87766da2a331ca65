using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
    /// Brimeto.GNSSDirect.RTCSettingsOmniSTAR contains configuration for RTC Mode using an OmniSTAR service.
    /// Please see the technical reference and integration guide for more information and links.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class RTCSettingsOmniSTAR
	{
		/// <summary>
		/// Construct a new RTCSettingsOmniSTAR with default settings.
		/// </summary>
		/// <remarks>The default service is set to OmniSTARServiceType.Off; the other fields are set to 0.</remarks>
		public RTCSettingsOmniSTAR()
		{
			// FrequencyHz and DataRate matter only for the Custom satellite, so zero is harmless
			// with Auto.
			Service = OmniSTARServiceType.Off;
			Satellite = OmniSTARSatelliteType.Auto;
			FrequencyHz = 0;
			DataRate = 0;
		}

		/// <summary>
		/// Gets or sets the type of service to use.
		/// </summary>
		public OmniSTARServiceType Service { get; set; }

		/// <summary>
		/// Gets or sets how to the initial satellite should be selected.
		/// </summary>
		public OmniSTARSatelliteType Satellite { get; set; }

		/// <summary>
		/// Gets or sets the satellite frequency that will be used if <see cref="Satellite"/> is set to <see cref="OmniSTARSatelliteType.Custom"/>.
		/// </summary>
		/// <value>The satellite frequency in Hz.</value>
		/// <exception cref="ArgumentOutOfRangeException">If set to a value outside the valid range of a UInt32.</exception>
		public long FrequencyHz
		{
			get { return _frequencyHz; }
			set
			{
				// The public type is long so it can hold the full uint range and still be CLS
				// compliant; out-of-range values throw instead of wrapping.
				if (value < 0 || value > uint.MaxValue)
				{
					throw new ArgumentOutOfRangeException("FrequencyHz");
				}

				// The range check just above makes this narrowing cast lossless.
				_frequencyHz = (uint) value;
			}
		}
		private uint _frequencyHz;

		/// <summary>
		/// Gets or sets the satellite data rate that will be used if <see cref="Satellite"/> is set to <see cref="OmniSTARSatelliteType.Custom"/>.
		/// </summary>
		/// <value>The satellite data rate in cycles per second.</value>
		/// <exception cref="ArgumentOutOfRangeException">If set to a value outside the range of a UInt16.</exception>
		public int DataRate
		{
			get { return _dataRate; }
			set
			{
				// The public type is int for CLS compliance; storage is ushort, so only 0 to 65535
				// is accepted.
				if (value < 0 || value > ushort.MaxValue)
				{
					throw new ArgumentOutOfRangeException("DataRate");
				}

				_dataRate = (ushort) value;
			}
		}
		private ushort _dataRate;

		/// <summary>
		/// Clone this RTCSettingsOmniSTAR.
		/// </summary>
		/// <returns>A copy of this RTCSettingsOmniSTAR.</returns>
		public RTCSettingsOmniSTAR Clone()
		{
			// FrequencyHz and DataRate go back through their setters, which always accept the
			// stored values.
			return new RTCSettingsOmniSTAR(Service, Satellite, FrequencyHz, DataRate);
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns>Always 0.</returns>
		public override int GetHashCode()
		{
			// Always zero, because every field can be changed after the object is created.
			return 0;
		}

		/// <summary>
		/// Check for equality with another object.
		/// </summary>
		/// <param name="lhs">The first object.</param>
		/// <param name="rhs">The second object.</param>
		/// <returns><c>true</c> if both are equal, <c>false</c> otherwise.</returns>
		public static bool operator ==(RTCSettingsOmniSTAR lhs, RTCSettingsOmniSTAR rhs)
		{
			return Equals(lhs, rhs);
		}

		/// <summary>
		/// Check for inequality with another object.
		/// </summary>
		/// <param name="lhs">The first object.</param>
		/// <param name="rhs">The second object.</param>
		/// <returns><c>true</c> if both are not equal, <c>false</c> otherwise.</returns>
		public static bool operator !=(RTCSettingsOmniSTAR lhs, RTCSettingsOmniSTAR rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Check for equality with another object.
		/// </summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns><c>true</c> if both are equal, <c>false</c> otherwise.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as RTCSettingsOmniSTAR);
		}

		/// <summary>
		/// Check for equality with another RTCSettingsOmniSTAR.
		/// </summary>
		/// <param name="other">The other object to compare with.</param>
		/// <returns><c>true</c> if both are equal, <c>false</c> otherwise.</returns>
		public bool Equals(RTCSettingsOmniSTAR other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// FrequencyHz is compared as a long, holding the widened uint value.
			return Service == other.Service
				&& Satellite == other.Satellite
				&& FrequencyHz == other.FrequencyHz
				&& DataRate == other.DataRate;
		}

		private RTCSettingsOmniSTAR(OmniSTARServiceType service, OmniSTARSatelliteType satellite, long frequencyHz, int dataRate)
		{
			Service = service;
			Satellite = satellite;
			FrequencyHz = frequencyHz;
			DataRate = dataRate;
		}
	}
}
