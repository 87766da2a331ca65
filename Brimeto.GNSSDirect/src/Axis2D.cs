using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Represents a classic vector where the primary axis is the horizontal and the secondary axis is vertical.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class Axis2D
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the horizontal axis.
		/// </summary>
		public double Horizontal { get; private set; }

		/// <summary>
		/// Gets the vertical axis.
		/// </summary>
		public double Vertical { get; private set; }

		#endregion

		/// <summary>
		/// Copies both components. A null argument throws NullReferenceException.
		/// </summary>
		public Axis2D(Axis2D other)
		{
			Horizontal = other.Horizontal;
			Vertical = other.Vertical;
		}

		#region Constructors

		/// <summary>
		/// Constructs a horizontal/vertical axis.
		/// </summary>
		/// <param name="horizontal">Horizontal axis value</param>
		/// <param name="vertical">Vertical axis value</param>
		internal Axis2D(double horizontal, double vertical)
		{
			// The values are fixed after construction because the setters are private.
			this.Horizontal = horizontal;
			this.Vertical = vertical;
		}

		#endregion
	}
}
