/*
 * Holds SBAS satellite details as a read-only collection. The public constructor wraps the
 * caller's array without copying it, so later changes to that array show through Satellites. A
 * null array leaves Satellites null. The private copy constructor copies the elements into a fresh
 * array, so the copy does not share the source's array.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.RTCStatusSBAS is a data structure containing RTC SBAS source statistics.
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.SBASStatus"/>
	[CLSCompliant(true)]
	public sealed class RTCStatusSBAS
	{
        /// <summary>
        /// Copy Constructor
        /// </summary>
        private RTCStatusSBAS(RTCStatusSBAS other)
        {
            if (other == null)
            {
                throw new ArgumentNullException();
            }

            // A null source stays null rather than becoming empty, so callers must check
            // Satellites for null.
            if (other.Satellites == null)
            {
                _satellites = null;
            }
            else if (other.Satellites.Count == 0)
            {
                // A count of zero gives an empty, non-null collection.
                _satellites = new ReadOnlyCollection<SatelliteDetails>(new List<SatelliteDetails>().ToArray());
            }
            else
            {
                SatelliteDetails[] svDetails = new SatelliteDetails[other.Satellites.Count];
                other.Satellites.CopyTo(svDetails, 0);
                _satellites = new ReadOnlyCollection<SatelliteDetails>(svDetails);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RTCStatusSBAS(SatelliteDetails[] svDetails)
        {
            if (svDetails != null)
            {
                _satellites = new ReadOnlyCollection<SatelliteDetails>(svDetails);
            }
        }

        /// <summary>
        /// The SBAS satellite being used.
        /// </summary>
	    public ReadOnlyCollection<SatelliteDetails> Satellites
	    {
	        get { return _satellites; }
	    }
	    private ReadOnlyCollection<SatelliteDetails> _satellites;
	}
}
