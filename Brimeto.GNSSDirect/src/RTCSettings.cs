using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
    /// Brimeto.GNSSDirect.RTCSettings contains the configuration for the RTC Mode of operation.
    /// Please see the technical reference and integration guide for more information and links.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class RTCSettings
	{
		/// <summary>
		/// Construct a new RTCSettings with the default values.
		/// </summary>
		public RTCSettings()
		{
			// Both sources default to None, so a new object means no correction source.
			Source = RTCSourceType.None;
			BackupSource = RTCBackupSourceType.None;
		}

		/// <summary>
		/// Instructs the engine what to use for the primary solution.
		/// The selected items must be configured (i.e. a valid InternetServerType, OmniSTARServiceType, etc)
		/// for the engine to attempt the configuration.
		/// </summary>
		public RTCSourceType Source { get; set; }

		/// <summary>
		/// Instructs the engine what to use for the backup solution, if the primary is not available.
		/// The selected items must be configured (i.e. a valid InternetServerType, OmniSTARServiceType, etc)
		/// for the engine to attempt the configuration.
		/// </summary>
		public RTCBackupSourceType BackupSource { get; set; }

		/// <summary>
		/// Clone this RTCSettings object.
		/// </summary>
		/// <returns>Deep copy of this RTCSettings object.</returns>
		public RTCSettings Clone()
		{
			return new RTCSettings(this);
		}

		/// <summary>
		/// Check both for equality.
		/// </summary>
		/// <param name="lhs">The first object to compare to.</param>
		/// <param name="rhs">The second object to compare to.</param>
		/// <returns><c>true</c> if both are equal, <c>false</c> otherwise.</returns>
		public static bool operator ==(RTCSettings lhs, RTCSettings rhs)
		{
			// object.Equals is used instead of lhs.Equals so that a null left operand does not
			// throw.
			return Equals(lhs, rhs);
		}

		/// <summary>
		/// Check both for inequality.
		/// </summary>
		/// <param name="lhs">The first object to compare to.</param>
		/// <param name="rhs">The second object to compare to.</param>
		/// <returns><c>true</c> if both are not equal, <c>false</c> otherwise.</returns>
		public static bool operator !=(RTCSettings lhs, RTCSettings rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Get the hash code for this object.
		/// </summary>
		/// <returns>The hash code.</returns>
		/// <remarks>This is not implemented, and will always return 0.</remarks>
		public override int GetHashCode()
		{
			// Always zero, because Source and BackupSource can change after the object is put in a
			// hash set.
			return 0;
		}

		/// <summary>
		/// Check equality with another object.
		/// </summary>
		/// <param name="obj">The other object to check against.</param>
		/// <returns><c>true</c> if both have the same settings, <c>false</c> otherwise.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as RTCSettings);
		}

		/// <summary>
		/// Check equality with another RTCSettings object.
		/// </summary>
		/// <param name="other">The other object to check against.</param>
		/// <returns><c>true</c> if both have the same settings, <c>false</c> otherwise.</returns>
		public bool Equals(RTCSettings other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// The class is sealed, so this type check only matters if that is ever removed.
			if (other.GetType() != GetType())
			{
				return false;
			}

			return Source == other.Source
				&& BackupSource == other.BackupSource;
		}

		/// <summary>
		/// Both fields are enums, so copying them gives a full, independent copy.
		/// </summary>
		private RTCSettings(RTCSettings other)
		{
			Source = other.Source;
			BackupSource = other.BackupSource;
		}
	}
}
