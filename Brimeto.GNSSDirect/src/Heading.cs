using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// The true GPS heading, and heading computed from position deltas over time.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class Heading
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the true GPS heading. 
		/// </summary>
		public double Locked { get; private set; }

		/// <summary>
		/// Gets the unlocked heading.
		/// </summary>
		public double Unlocked { get; private set; }

		#endregion

		/// <summary>
		/// Copies both headings. A null argument throws NullReferenceException.
		/// </summary>
		public Heading(Heading other)
		{
			Locked = other.Locked;
			Unlocked = other.Unlocked;
		}

		#region Constructors

		/// <summary>
		/// Constructs a heading indicating how the solution was acquired.
		/// </summary>
		/// <param name="trueHeading">Heading acquired using GPS signals only.</param>
		/// <param name="unlockedHeading">Heading computed from position solutions over time</param>
		internal Heading(double trueHeading, double unlockedHeading)
		{
			// Locked takes the heading from satellite signals, and Unlocked takes the heading
			// derived from successive positions.
			Locked = trueHeading;
			Unlocked = unlockedHeading;
		}

		#endregion
	}
}
