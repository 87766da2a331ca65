using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	///  Specifies the configuration of a receiver.
	/// </summary>
	/// <remarks>Not all options are available the same way or on the same platforms, an exception will be thrown.</remarks>
	[CLSCompliant(true)]
	public sealed class ReceiverConfiguration : IEquatable<ReceiverConfiguration>
	{
		/// <summary>
		/// Null until it is first read; the getter then creates a default, so the property never
		/// returns null.
		/// </summary>
		private ReceiverSettings _receiverSettings;
		/// <summary>
		/// Gets user configurable receiver settings.
		/// </summary>
		public ReceiverSettings ReceiverSettings
		{
			get
			{
				// Reading this property allocates the default object, so even Equals can fill in
				// this field.
				if (_receiverSettings == null)
				{
					_receiverSettings = new ReceiverSettings();
				}
				return _receiverSettings;
			}
			set
			{
				if (value == null)
				{
					throw new NullReferenceException("ReceiverSettings cannot be null");
				}
				_receiverSettings = value;
			}
		}

		/// <summary>
		/// Created lazily in the same way as ReceiverSettings above.
		/// </summary>
		private RealtimeSettings _realtimeSettings;
		/// <summary>
		/// Gets user configurable RTC settings.
		/// </summary>
		public RealtimeSettings RealtimeSettings
		{
			get
			{
				if (_realtimeSettings == null)
				{
					_realtimeSettings = new RealtimeSettings();
				}
				return _realtimeSettings;
			}
			set
			{
				if (value == null)
				{
					throw new NullReferenceException("RealtimeSettings cannot be null");
				}
				_realtimeSettings = value;
			}
		}
		
		#region constructors
		/// <summary>
		/// Constructs default receiver configuration.
		/// </summary>
		public ReceiverConfiguration()
		{
		}
		/// <summary>
		/// Clones the receiver configuration.
		/// </summary>
		/// <returns>The duplicate of the configuration.</returns>
		public ReceiverConfiguration Clone()
		{
			return new ReceiverConfiguration(this);
		}
		#endregion

		#region comparison
		/// <summary>
		/// Determines whether the sepecified are equal.
		/// </summary>
		/// <param name="other">object to compare</param>
		/// <returns>true if equal, false otherwise</returns>
		public bool Equals(ReceiverConfiguration other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// The properties are read, not the fields, so a side that has not been set yet
			// compares as a default instance rather than as null.
			if (!Object.Equals(ReceiverSettings, other.ReceiverSettings))
			{
				return false;
			}

			return Object.Equals(RealtimeSettings, other.RealtimeSettings);
		}

		/// <summary>
		/// Determines whether the sepecified are equal.
		/// </summary>
		/// <param name="obj">object to compare</param>
		/// <returns>true if equal, false otherwise</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as ReceiverConfiguration);
		}

		/// <summary>
		/// The equality operator.
		/// </summary>
		/// <param name="lhs">the left hand side</param>
		/// <param name="rhs">the right hand side</param>
		/// <returns>true if they are equal, false otherwise</returns>
		public static bool operator ==(ReceiverConfiguration lhs, ReceiverConfiguration rhs)
		{
			return Object.Equals(lhs, rhs);
		}

		/// <summary>
		/// The inequality operator.
		/// </summary>
		/// <param name="lhs">the left hand side</param>
		/// <param name="rhs">the right hand side</param>
		/// <returns>true if they are not equal, false otherwise</returns>
		public static bool operator !=(ReceiverConfiguration lhs, ReceiverConfiguration rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Returns the hash code for this instance. 
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Kept constant to match Equals for a mutable object; equal configurations must hash
			// the same.
			return 0;
		}

		#endregion

		private ReceiverConfiguration(ReceiverConfiguration other)
		{
			if (other == null)
			{
				throw new NullReferenceException("ReceiverConfiguration cannot be null");
			}
			// Each part is cloned, so changing the clone never changes the original.
			ReceiverSettings = other.ReceiverSettings.Clone();
			RealtimeSettings = other.RealtimeSettings.Clone();
		}
	}
}
