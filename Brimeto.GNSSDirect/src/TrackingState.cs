using System;
using System.Collections;
using System.Collections.Generic;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Represents the tracking state of the receiver.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class TrackingState : IEnumerable<SatelliteDetails>
	{
		/// <summary>
		/// Represents an empty tracking state
		/// </summary>
		public static readonly TrackingState Empty = new TrackingState();

		#region  PublicProperties

		/// <summary>
		/// Gets the number of satellites tracked by the receiver.
		/// </summary>
		public int Count
		{
			get
			{
				return _satelliteDetails.Count;
			}
		}

		#endregion
		/// <summary>
		/// Copies the map into a new dictionary. The SVID keys and SatelliteDetails values are
		/// shared with the source.
		/// </summary>
		public TrackingState(TrackingState other)
		{
			if (other == null)
			{
				throw new ArgumentNullException();
			}
			else if (other._satelliteDetails == null)
			{
				throw new ArgumentNullException();
			}

			// Adding satellites to the copy through SetDetails leaves the original unchanged.
			_satelliteDetails = new Dictionary<SVID, SatelliteDetails>(other._satelliteDetails);
		}

		#region  PublicMembers

		/// <summary>
		/// Determines whether the TrackingState contains the supplied SVID
		/// </summary>
		/// <param name="svID">ID of the Satellite.</param>
		/// <returns>is true if found, false otherwise.</returns>
		public bool ContainsKey(SVID svID)
		{
			// The field is set in every constructor, so this null branch is defensive only.
			if (_satelliteDetails == null)
			{
				return false;
			}

			return _satelliteDetails.ContainsKey(svID);
		}

		/// <summary>
		/// Gets the satellite details of the supplied SVID
		/// </summary>
		/// <param name="svID">ID of the Satellite.</param>
		/// <returns>The satellite details.</returns>
		public SatelliteDetails GetDetails(SVID svID)
		{
			//I know there is a nice TryGetValue, but we need to have an exception when failed, not just a null return.
			if (_satelliteDetails == null)
			{
				throw new ArgumentNullException();
			}

			// An unknown svID throws KeyNotFoundException. Callers that need to probe should use
			// ContainsKey first.
			return _satelliteDetails[svID];
		}

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="TrackingState"/>.
		/// </summary>
		/// <returns>An <see cref="IEnumerator" /> object that can be used to iterate through the <see cref="TrackingState"/>.</returns>
		public IEnumerator<SatelliteDetails> GetEnumerator()
		{
			// The enumeration order is the dictionary's order, not an order sorted by PRN or
			// system. Changing the state during enumeration throws.
			foreach (SatelliteDetails svDetails in _satelliteDetails.Values)
			{
				yield return svDetails;
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="TrackingState"/>.
		/// </summary>
		/// <returns>An <see cref="IEnumerator" /> object that can be used to iterate through the <see cref="TrackingState"/>.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
		#region TrackingState

		/// <summary>
		/// Constructs an empty <see cref="TrackingState"/> instance
		/// </summary>
		internal TrackingState()
		{
			// Empty is a shared static instance, so it must never be passed to SetDetails.
			_satelliteDetails = new Dictionary<SVID, SatelliteDetails>();
		}
		#endregion
		internal void SetDetails(SatelliteDetails svDetails)
		{
			if (svDetails == null)
			{
				throw new ArgumentNullException();
			}

			// A second entry for the same SVID (same PRN and system) replaces the first one
			// instead of adding to it.
			_satelliteDetails[svDetails.ID] = svDetails;
		}
		#region data
		private Dictionary<SVID, SatelliteDetails> _satelliteDetails;
		#endregion
	}
}
