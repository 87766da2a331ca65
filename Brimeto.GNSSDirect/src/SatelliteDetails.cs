using System;
using System.Collections.Generic;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Represents individual details of an individual satellite.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class SatelliteDetails
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the satellite vehicle identifier.
		/// </summary>
		public SVID ID { get; private set; }

		/// <summary>
		/// Gets the bands of the satellite.
		/// </summary>
		public Dictionary<SVBandType, SVBandDetails> Bands { get; private set; }

		/// <summary>
		/// Gets the elevation above the horizon. 
		/// </summary>
		public double Elevation { get; internal set; }

		/// <summary>
		/// Gets the azimuth degrees from the prime meridian.
		/// </summary>
		public double Azimuth { get; internal set; }

		/// <summary>
		/// Gets a value indicating whether this satellite is tracked.
		/// </summary>
		public bool IsTracked { get; internal set; }

		/// <summary>
		/// Gets a value indicating whether this satellite is disabled.
		/// </summary>
		public bool IsDisabled { get; internal set; }

		/// <summary>
		/// Gets a value indicating whether this satellite is unhealthy.
		/// </summary>
		public bool IsUnhealthy { get; internal set; }

		/// <summary>
		/// Gets a value indicating whether this satellite has been used for position computation.
		/// </summary>
		public bool IsUsed { get; internal set; }

		#endregion
		/// <summary>
		/// The bands dictionary is copied into a new one, but each SVBandDetails value is still
		/// shared with the source.
		/// </summary>
		public SatelliteDetails(SatelliteDetails other)
		{
			// A missing Bands dictionary is treated the same as a null source.
			if (other == null || other.Bands == null)
			{
				throw new ArgumentNullException();
			}

			ID = other.ID;
			// Because this is a new dictionary, adding or removing bands on the copy does not
			// affect the original.
			Bands = new Dictionary<SVBandType, SVBandDetails>(other.Bands);
			Elevation = other.Elevation;
			Azimuth = other.Azimuth;
			IsTracked = other.IsTracked;
			IsDisabled = other.IsDisabled;
			IsUnhealthy = other.IsUnhealthy;
			IsUsed = other.IsUsed;
		}


		#region Constructors

		/// <summary>
		/// Constructs a <see cref="SatelliteDetails"/> instance.
		/// </summary>
		/// <param name="svID">The satellite/system identifier for this satellite</param>
		/// <param name="bands">The Bands of the satellite</param>
		internal SatelliteDetails(SVID svID, Dictionary<SVBandType, SVBandDetails> bands)
		{
			// Bands must never be null, because the copy constructor and its callers depend on it.
			if (bands == null)
			{
				throw new ArgumentNullException();
			}

			ID = svID;
			// The caller's dictionary is kept by reference, so later changes made through it show
			// up in this instance.
			Bands = bands;
		}

		#endregion
	}
}
