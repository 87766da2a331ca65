using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Represents DOP information both position and time.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class DOPInfo
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the 3D positional error.
		/// </summary>
		public double PDOP { get; private set; }

		/// <summary>
		/// Gets the 2D positional plane error.
		/// </summary>
		public double HDOP { get; private set; }

		/// <summary>
		/// Gets the vertical positional error.
		/// </summary>
		public double VDOP { get; private set; }

		/// <summary>
		/// Gets the time error.
		/// </summary>
		public double TDOP { get; private set; }

		#endregion

		/// <summary>
		/// Null is rejected with ArgumentNullException before any field is copied.
		/// </summary>
		public DOPInfo(DOPInfo other)
		{
			if (other == null)
			{
				throw new ArgumentNullException();
			}

			PDOP = other.PDOP;
			HDOP = other.HDOP;
			VDOP = other.VDOP;
			TDOP = other.TDOP;
		}

		#region Constructors

		/// <summary>
		/// Constructs a <see cref="DOPInfo"/> instance. 
		/// </summary>
		/// <param name="pdop">3D positional error</param>
		/// <param name="hdop">2D positional plane error</param>
		/// <param name="vdop">vertical positional error</param>
		/// <param name="tdop">time error</param>
		internal DOPInfo(double pdop, double hdop, double vdop, double tdop)
		{
			// The four DOP values are stored without validation; a zero or a negative value passes
			// through unchanged.
			PDOP = pdop;
			HDOP = hdop;
			VDOP = vdop;
			TDOP = tdop;
		}

		#endregion
	}
}
