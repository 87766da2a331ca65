using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// RTC ITRF Epoch Settings
	/// </summary>
	[CLSCompliant(true)]
	public sealed class RTCSettingsITRFEpoch : IEquatable<RTCSettingsITRFEpoch>
	{
		/// <summary>
		/// Settings constructor
		/// </summary>
		public RTCSettingsITRFEpoch()
		{
			// Defaults are set through the properties, so the ApplyFlag range check runs here too.
			FrameFlag = FrameFlagType.ITRFFixedEpoch;
			Epoch = 0;
			TectonicPlate = TectonicPlateType.Auto;
			ApplyFlag = ApplyFlagType.All;
		}

		/// <summary>
		/// Selects Local Site, ITRF current epoch, or ITRF fixed epoch
		/// </summary>
		public FrameFlagType FrameFlag { get; set; }

		/// <summary>
		/// ITRF Epoch value
		/// </summary>
		public int Epoch
		{
			get { return _epoch; }
			set
			{
				// Epoch is stored as a short, so values outside -32768 to 32767 are refused
				// instead of being truncated.
				if (value < short.MinValue || value > short.MaxValue)
				{
					throw new ArgumentOutOfRangeException("Epoch");
				}

				_epoch = (short)value;
			}
		}
		private short _epoch;

		/// <summary>
		/// Tectonic Plate model type.
		/// </summary>
		public TectonicPlateType TectonicPlate { get; set; }

		/// <summary>
        /// Type of data source to which to apply this setting.
		/// </summary>
		public ApplyFlagType ApplyFlag
		{
			get { return _applyFlag; }
			set
			{
				// ApplyFlagType is a flags enum, so any value from 0 to 0xFFFF passes this range
				// check, not just the named members.
				if (value < ApplyFlagType.None || value > ApplyFlagType.All)
				{
					throw new ArgumentOutOfRangeException("ApplyFlag");
				}

				_applyFlag = value;
			}
		}
		private ApplyFlagType _applyFlag;

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>Copy of RTC Epoch settings</returns>
		public RTCSettingsITRFEpoch Clone()
		{
			// The private constructor sets values through the property setters, so a clone passes
			// the same checks as the original.
			return new RTCSettingsITRFEpoch(FrameFlag, Epoch, TectonicPlate, ApplyFlag);
		}

		/// <summary>
		/// Check for object equality
		/// </summary>
		/// <param name="obj">Object to compare to</param>
		/// <returns>True if equal</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as RTCSettingsITRFEpoch);
		}

		/// <summary>
		/// Check for object equality
		/// </summary>
		/// <param name="other">Object to compare to</param>
		/// <returns>True if equal</returns>
		public bool Equals(RTCSettingsITRFEpoch other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return FrameFlag == other.FrameFlag &&
                   Epoch == other.Epoch &&
			       TectonicPlate == other.TectonicPlate &&
                   ApplyFlag == other.ApplyFlag;
		}

		/// <summary>
		/// Not implemented
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// A constant hash keeps equal objects hashing alike while the properties stay mutable,
			// but every instance lands in the same hash bucket.
			return 0;
		}

		/// <summary>
		/// Overload to check for equality
		/// </summary>
		/// <param name="lhs">First object to compare to</param>
		/// <param name="rhs">Second object to compare to</param>
		/// <returns>True if equal</returns>
		public static bool operator ==(RTCSettingsITRFEpoch lhs, RTCSettingsITRFEpoch rhs)
		{
			// object.Equals handles a null on either side and then calls the virtual Equals, so
			// this operator never recurses.
			return Equals(lhs, rhs);
		}

		/// <summary>
		/// Overload to check for inequality
		/// </summary>
		/// <param name="lhs">First object to compare to</param>
		/// <param name="rhs">Second object to compare to</param>
		/// <returns>True if not equal</returns>
		public static bool operator !=(RTCSettingsITRFEpoch lhs, RTCSettingsITRFEpoch rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Used only by Clone; every argument goes through the property setters.
		/// </summary>
		private RTCSettingsITRFEpoch(FrameFlagType frameFlag, int epoch, TectonicPlateType tectonicPlate, ApplyFlagType applyFlag)
		{
			FrameFlag = frameFlag;
			Epoch = epoch;
			TectonicPlate = tectonicPlate;
			ApplyFlag = applyFlag;
		}
	}
}
