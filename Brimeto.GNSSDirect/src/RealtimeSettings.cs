using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// User configurable RTC Settings enable/disable user configurable receiver features
	/// </summary>
	[CLSCompliant(true)]
	public sealed class RealtimeSettings : IEquatable<RealtimeSettings>
	{
		/// <summary>
		/// This is always created up front, and the getter recreates it if it is ever null, so
		/// RTCSettings never reads as null.
		/// </summary>
		RTCSettings _rtcSettings = new RTCSettings();
		/// <summary>
		/// Gets user configurable real time settings.
		/// </summary>
		public RTCSettings RTCSettings
		{
			get
			{
				if (_rtcSettings == null)
				{
					_rtcSettings = new RTCSettings();
				}

				return _rtcSettings;
			}
			set
			{
				if (value == null)
				{
					// Null is rejected so that the never-null rule for RTCSettings holds.
					throw new NullReferenceException();
				}

				_rtcSettings = value;
			}
		}

		/// <summary>
		/// Gets user configurable real time settings.
		/// </summary>
		public RTCSettingsInternet InternetSettings
		{
			get;
			set;
		}

		/// <summary>
		/// Gets user configurable real time settings.
		/// </summary>
		public RTCSettingsOmniSTAR OmniSTARSettings
		{
			get;
			set;
		}

		/// <summary>
		/// Gets user configurable real time settings.
		/// </summary>
		public RTCSettingsSBAS SBASSettings
		{
			get;
			set;
		}

		/// <summary>
		/// Gets user configurable ITRF epoch settings.
		/// </summary>
		public RTCSettingsITRFEpoch ITRFEpochSettings
		{
			get;
			set;
		}
		/// <summary>
		/// Constructs default real time settings.
		/// </summary>
		public RealtimeSettings()
		{
		}

		/// <summary>
		/// Clones the instance.
		/// </summary>
		/// <returns>the clone</returns>
		public RealtimeSettings Clone()
		{
			return new RealtimeSettings(this);
		}

		#region Equality

		/// <summary>
		/// The equality operator.
		/// </summary>
		/// <param name="lhs">the left hand side</param>
		/// <param name="rhs">the right hand side</param>
		/// <returns>true if they are equal, false otherwise</returns>
		public static bool operator ==(RealtimeSettings lhs, RealtimeSettings rhs)
		{
			return Object.Equals(lhs, rhs);
		}

		/// <summary>
		/// The inequality operator.
		/// </summary>
		/// <param name="lhs">the left hand side</param>
		/// <param name="rhs">the right hand side</param>
		/// <returns>true if they are not equal, false otherwise</returns>
		public static bool operator !=(RealtimeSettings lhs, RealtimeSettings rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Computes the Hash.
		/// </summary>
		/// <returns>The hash.</returns>
		public override int GetHashCode()
		{
			// A constant hash stays consistent with Equals, because these objects are mutable and
			// their field values can change while they sit in a hash set. The cost is that every
			// instance lands in the same bucket.
			return 0;
		}

		/// <summary>
		/// Determines whether the sepecified are equal.
		/// </summary>
		/// <param name="other">object to compare.</param>
		/// <returns>true if equal, false otherwise.</returns>
		public bool Equals(RealtimeSettings other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// Each component is compared with Object.Equals, so two components that are both null
			// compare as equal.
			return (Object.Equals(RTCSettings, other.RTCSettings) &&
				Object.Equals(InternetSettings, other.InternetSettings) &&
				Object.Equals(OmniSTARSettings, other.OmniSTARSettings) &&
				Object.Equals(SBASSettings, other.SBASSettings) &&
				Object.Equals(ITRFEpochSettings, other.ITRFEpochSettings));
		}

		/// <summary>
		/// Determines whether the sepecified are equal.
		/// </summary>
		/// <param name="obj">object to compare.</param>
		/// <returns>true if equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			// A non-RealtimeSettings argument becomes null through the as cast before this call.
			return Equals(obj as RealtimeSettings);
		}
		#endregion

		private RealtimeSettings(RealtimeSettings other)
		{
			if (other == null)
			{
				throw new NullReferenceException("RealtimeSettings cannot be null");
			}

			// Only Source and BackupSource are copied into a fresh RTCSettings; any other members
			// of the source's RTCSettings are not carried over.
			RTCSettings.Source = other.RTCSettings.Source;

			 RTCSettings.BackupSource = other.RTCSettings.BackupSource;

			// Sub-settings that are null in the source stay null in the clone; each non-null one
			// is cloned instead of shared.
			if (other.InternetSettings != null)
			{
				InternetSettings = other.InternetSettings.Clone();
			}

			if (other.OmniSTARSettings != null)
			{
				OmniSTARSettings = other.OmniSTARSettings.Clone();
			}

			if (other.SBASSettings != null)
			{
				SBASSettings = other.SBASSettings.Clone();
			}

			if (other.ITRFEpochSettings != null)
			{
				ITRFEpochSettings = other.ITRFEpochSettings.Clone();
			}
			
		}
	}
}
