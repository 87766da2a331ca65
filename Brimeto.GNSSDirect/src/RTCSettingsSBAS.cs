using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
    /// Brimeto.GNSSDirect.RTCSettingsSBAS contains the configuration for RTC Mode using an SBAS satellite.
    /// Please see the technical reference and integration guide for more information and links.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class RTCSettingsSBAS
	{
		/// <summary>
		/// Construct a new RTCSettingsSBAS object with the default values.
		/// </summary>
		public RTCSettingsSBAS()
		{
			// Test mode is off unless the caller turns it on.
			AllowTestMode = false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to allow using the SBAS's test mode.
		/// </summary>
		/// <value><c>true</c> if allowed; <c>false</c> otherwise.</value>
		public bool AllowTestMode { get; set; }

		/// <summary>
		/// Clone this RTCSettingsSBAS object.
		/// </summary>
		/// <returns>A deep copy of this RTCSettingsSBAS.</returns>
		public RTCSettingsSBAS Clone()
		{
			return new RTCSettingsSBAS(AllowTestMode);
		}

		/// <summary>
		/// Used only by Clone; the single bool makes a shallow copy a full copy.
		/// </summary>
		private RTCSettingsSBAS(bool allowTestMode)
		{
			AllowTestMode = allowTestMode;
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns>Always 0.</returns>
		public override int GetHashCode()
		{
			// Always zero, because AllowTestMode can change after construction.
			return 0;
		}

		/// <summary>
		/// Check both for equality.
		/// </summary>
		/// <param name="lhs">The first object to compare to.</param>
		/// <param name="rhs">The second object to compare to.</param>
		/// <returns><c>true</c> if both are equal, <c>false</c> otherwise.</returns>
		public static bool operator ==(RTCSettingsSBAS lhs, RTCSettingsSBAS rhs)
		{
			return Equals(lhs, rhs);
		}

		/// <summary>
		/// Check both for inequality.
		/// </summary>
		/// <param name="lhs">The first object to compare to.</param>
		/// <param name="rhs">The second object to compare to.</param>
		/// <returns><c>true</c> if both are not equal, <c>false</c> otherwise.</returns>
		public static bool operator !=(RTCSettingsSBAS lhs, RTCSettingsSBAS rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Checks for equality with another object.
		/// </summary>
		/// <param name="obj">The other object to compare to.</param>
		/// <returns><c>true</c> both are equal, <c>false</c> otherwise.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as RTCSettingsSBAS);
		}

		/// <summary>
		/// Check equality with another RTCSettingsSBAS object.
		/// </summary>
		/// <param name="other">The other object to check against.</param>
		/// <returns><c>true</c> if both are the same, <c>false</c> otherwise.</returns>
		public bool Equals(RTCSettingsSBAS other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// The class is sealed, so this only rejects a different type if that ever changes.
			if (other.GetType() != GetType())
			{
				return false;
			}

			return AllowTestMode == other.AllowTestMode;
		}
	}
}
