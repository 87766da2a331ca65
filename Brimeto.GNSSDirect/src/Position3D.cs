using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Represents a positional triad of GPS coordinates.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class Position3D
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the decimal degrees from the equator.
		/// </summary>
		public double Latitude { get; private set; }

		/// <summary>
		/// Gets the decimal degrees from the prime meridian.
		/// </summary>
		public double Longitude { get; private set; }

		/// <summary>
		/// Gets the height (in meters) above the global vertical datum.
		/// </summary>
		public double Altitude { get; private set; }

		/// <summary>
		/// Gets whether or not the altitude is based on HAE.
		/// </summary>
		public bool AltitudeIsHAE { get; private set; }

		#endregion

		/// <summary>
		/// Copies all four fields. A null argument throws NullReferenceException.
		/// </summary>
		public Position3D(Position3D other)
		{
			Latitude = other.Latitude;
			Longitude = other.Longitude;
			Altitude = other.Altitude;
			AltitudeIsHAE = other.AltitudeIsHAE;
		}

		#region Constructors

		/// <summary>
		/// Constructs a positional triad of GPS coordinates.
		/// </summary>
		/// <param name="latitude">Latitude in decimal degrees from the equator</param>
		/// <param name="longitude">Longitude in decimal degrees from the prime meridian</param>
		/// <param name="altitude">Altitude or height in meters relative to some defined base.</param>
		/// <param name="altitudeIsHAE">Whether or not altitude is based on HAE</param>

		internal Position3D(double latitude, double longitude, double altitude, bool altitudeIsHAE)
		{
			// Latitude and longitude are not range-checked, so values outside ±90 and ±180 are
			// stored unchanged.
			Latitude = latitude;
			Longitude = longitude;
			Altitude = altitude;
			// This flag records which vertical reference Altitude is measured from; a copy must
			// carry it along with Altitude.
			AltitudeIsHAE = altitudeIsHAE;
		}

		#endregion
	}
}
