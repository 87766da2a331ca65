using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Represents a classic vector along the Earth's surface where the primary axis points north, the secondary axis points east, and the tertiary axis points up.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class Axis3D
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the north axis.
		/// </summary>
		public double North { get; private set; }

		/// <summary>
		/// Gets the east axis.
		/// </summary>
		public double East { get; private set; }

		/// <summary>
		/// Gets the up axis.
		/// </summary>
		public double Up { get; private set; }

		#endregion

		/// <summary>
		/// Copies all three components. A null argument throws NullReferenceException.
		/// </summary>
		public Axis3D(Axis3D other)
		{
			North = other.North;
			East = other.East;
			Up = other.Up;
		}

		#region Constructors

		/// <summary>
		/// Constructs a north/east/up axis.
		/// </summary>
		/// <param name="north">North axis value</param>
		/// <param name="east">East axis value</param>
		/// <param name="up">Up axis value</param>
		internal Axis3D(double north, double east, double up)
		{
			// The order of the arguments is north, east, up; swapping any two changes the meaning
			// without any error.
			this.North = north;
			this.East = east;
			this.Up = up;
		}

		#endregion
	}
}
