using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// User configurable receiver settings controls the receiver's ability to use features.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class ReceiverSettings : IEquatable<ReceiverSettings>
	{
		/// <summary>
		/// The ideal frequency of position solutions.
		/// </summary>
		/// <remarks>Not all receivers are capable of operating at 10Hz, depending on active GPS constellation(s), multi-constellation support (Sapphire), and/or RTK+ corrections (Zephyr). See <c>ReceiverCapabilities</c>.</remarks>
		public PositionFrequencyType PositionFrequency { get; set; }

		/// <summary>
		/// Constructs default receiver settings.
		/// </summary>
		public ReceiverSettings()
		{
			// The default is one hertz. Receivers that cannot go faster still accept this value.
			PositionFrequency = PositionFrequencyType.OneHz;
		}

		/// <summary>
		/// Clones the receiver settings.
		/// </summary>
		/// <returns>The duplicate of the settings.</returns>
		public ReceiverSettings Clone()
		{
			return new ReceiverSettings(this);
		}

		/// <summary>
		/// Determines whether the sepecified are equal.
		/// </summary>
		/// <param name="other">object to compare.</param>
		/// <returns>true if equal, false otherwise.</returns>
		public bool Equals(ReceiverSettings other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// Only the frequency takes part in equality, so any new field must also be added here
			// and in GetHashCode.
			return Object.Equals(PositionFrequency, other.PositionFrequency);
		}

		/// <summary>
		/// Determines whether the sepecified are equal.
		/// </summary>
		/// <param name="obj">object to compare.</param>
		/// <returns>true if equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as ReceiverSettings);
		}

		#region Operators

		/// <summary>
		/// The equality operator.
		/// </summary>
		/// <param name="lhs">the left hand side</param>
		/// <param name="rhs">the right hand side</param>
		/// <returns>true if they are equal, false otherwise</returns>
		public static bool operator ==(ReceiverSettings lhs, ReceiverSettings rhs)
		{
			return Object.Equals(lhs, rhs);
		}

		/// <summary>
		/// The inequality operator.
		/// </summary>
		/// <param name="lhs">the left hand side</param>
		/// <param name="rhs">the right hand side</param>
		/// <returns>true if they are not equal, false otherwise</returns>
		public static bool operator !=(ReceiverSettings lhs, ReceiverSettings rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Returns the hash code for this instance. 
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Casting to a byte keeps the hash small. Equal frequencies always give an equal hash.
			return (byte)PositionFrequency;
		}
		#endregion

		private ReceiverSettings(ReceiverSettings other)
		{
			if (other == null)
			{
				throw new NullReferenceException("ReceiverSettings cannot be null");
			}

			// Copies the only field, so the clone is independent of the source.
			PositionFrequency = other.PositionFrequency;
		}
	}
}
