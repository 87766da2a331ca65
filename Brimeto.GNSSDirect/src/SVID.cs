using System;
using System.Collections.Generic;

namespace Brimeto.GNSSDirect
{
	/*
	 * System number		SBAS system 
	 * 120, 124 and 126		EGNOS 
	 * 129 and 137			MSAS 
	 * 127 and 128			GAGAN 
	 * 133, 135 and 138		WAAS 
	 * 125, 140 and 141		SDCM 
	 * 193					QZSS
	 */

	/// <summary>
	/// Represents a satellite/system identifier. Base class for all GNSS satellites.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class SVID : IEquatable<SVID>
	{
		#region  PublicProperties

		/// <summary>
		/// Gets the PRN number that identifies this satellite.
		/// </summary>
		public byte PRN { get; private set; }

		/// <summary>
		/// Gets the satellite system identity for this satellite.
		/// </summary>
		public GNSSType System { get; private set; }

		#endregion
		/// <summary>
		/// Copies PRN and system. A null argument throws NullReferenceException.
		/// </summary>
		public SVID(SVID other)
		{
			PRN = other.PRN;
			System = other.System;
		}

		#region SVID

		/// <summary>
		/// Constructs an <see cref="SVID"/> instance.
		/// </summary>
		/// <param name="prn">The byte PRN that uniquely identifies this particular satellite.</param>
		/// <param name="system">The satellite system representation.</param>
		internal SVID(byte prn, GNSSType system)
		{
			// The PRN alone does not identify a satellite; equality and hashing use both PRN and
			// system.
			this.PRN = prn;
			this.System = system;
		}

		#endregion

		#region operators

		/// <summary>
		/// The equality operator, which is invoked when the expression x == y is evaluated.
		/// </summary>
		/// <param name="first">the first SVID</param>
		/// <param name="second">the second SVID</param>
		/// <returns>true if both SVID are the same, false otherwise.</returns>
		public static bool operator ==(SVID first, SVID second)
		{
			// Object.Equals deals with null on either side before calling Equals(object), so null
			// == null is true.
			return Object.Equals(first, second);
		}

		/// <summary>
		/// The inequality operator, which is invoked when the expression x != y is evaluated.
		/// Returns the opposite of operator ==.
		/// </summary>
		/// <param name="first">the first SVID</param>
		/// <param name="second">the second SVID</param>
		/// <returns>true if both SVID are not the same, false otherwise.</returns>
		public static bool operator !=(SVID first, SVID second)
		{
			return !(first == second);
		}

		#endregion

		#region  PublicMembers
		/// <summary>
		/// Determines whether the specified Object is equal to the current SVID.
		/// </summary>
		/// <param name="other">The Object to compare with the current SVID.</param>
		/// <returns>true if the specified Object is equal to the current SVID; otherwise, false.</returns>
		public override bool Equals(object other)
		{
			// A non-SVID argument becomes null through the as cast, which then returns false.
			return Equals(other as SVID);
		}

		/// <summary>
		/// Determines whether the specified SVID is equal to the current SVID.
		/// </summary>
		/// <param name="other">The SVID to compare with the current SVID.</param>
		/// <returns>true if the specified SVID is equal to the current SVID; otherwise, false.</returns>
		public bool Equals(SVID other)
		{
			// Check for null values first
			if (Object.ReferenceEquals(other, null))
			{
				return false;
			}
			else
			{
				if (Object.ReferenceEquals(this, other))
				{
					return true;
				}

				// This check always passes, because the class is sealed and other is already an
				// SVID.
				if (this.GetType() != other.GetType())
				{
					return false;
				}

				// Two instances with the same PRN and system are equal, so they collide as
				// dictionary keys, for example in TrackingState.
				return (PRN == other.PRN && System == other.System);
			}
		}


		/// <summary>
		/// Returns the unique hash code for this instance.
		/// </summary>
		/// <returns>
		/// An integer value that specifies the hash code for this instance.
		/// </returns>
		public override int GetHashCode()
		{
			// 8 bits for the PRN and 8 bits for the system
			return ((int)PRN << 8) | ((byte)System);
		}

		/// <summary>
		/// Retrieves whether the <c>SVID</c> is an SBAS SVID.
		/// </summary>
		/// <param name="svID">SVID</param>
		/// <returns>true if SVID is SBAS according to the PRN that it was uniquely instantiated with, false otherwise.</returns>
		public static bool IsSBASID(SVID svID)
		{
			// Both SBAS and QZSS count as SBAS here. A null svID throws NullReferenceException.
			if ((svID.System != GNSSType.SBAS) && (svID.System != GNSSType.QZSS))
			{
				return false;
			}

			return true;
		}

		private class GNSSSystemMapping
		{
			public GNSSType System;
			public string Name;
			public string Prefix;
		}

		/// <summary>
		/// Each system should appear once; both GetName and GetPrefix search this array in a
		/// straight line.
		/// </summary>
		private static GNSSSystemMapping[] mappings =
		{
			new GNSSSystemMapping{ System=GNSSType.Invalid, Name = "Invalid", Prefix = " " },
			new GNSSSystemMapping{ System = GNSSType.GPS, Name = "GPS", Prefix = "G"},
			new GNSSSystemMapping{ System = GNSSType.SBAS, Name = "SBAS", Prefix = "S"},
			new GNSSSystemMapping{ System = GNSSType.GLONASS, Name = "GLONASS", Prefix = "R"},
			new GNSSSystemMapping{ System = GNSSType.Galileo, Name = "Galileo", Prefix = "E"},
			new GNSSSystemMapping{ System = GNSSType.QZSS, Name = "QZSS", Prefix = "J"},
			new GNSSSystemMapping{ System = GNSSType.BeiDou, Name = "BeiDou", Prefix = "C"},
			new GNSSSystemMapping{ System = GNSSType.OmniSTAR, Name = "OmniSTAR", Prefix = "O"}
		};

		/// <summary>
		/// Keys are PRNs; each PRN maps to exactly one SBAS system, so a duplicate key would throw
		/// when the type initializes.
		/// </summary>
		private static Dictionary<byte, SBASType> sbasSystems = new Dictionary<byte, SBASType>
		{
			{ 133, SBASType.WAAS },
			{ 135, SBASType.WAAS },
			{ 138, SBASType.WAAS },
			{ 120, SBASType.EGNOS },
			{ 124, SBASType.EGNOS },
			{ 126, SBASType.EGNOS },
			{ 129, SBASType.MSAS },
			{ 137, SBASType.MSAS },
			{ 127, SBASType.GAGAN },
			{ 128, SBASType.GAGAN },
			{ 125, SBASType.SDCM },
			{ 140, SBASType.SDCM },
			{ 141, SBASType.SDCM},
			{ 193, SBASType.QZSS}
		};

		/// <summary>
		/// Retrieves the SBAS system name for a given system.
		/// </summary>
		/// <param name="id">SVID</param>
		/// <returns>SBAS system, or Invalid if system is not a known SBAS system.</returns>
		public static SBASType GetSBASSystem(SVID id)
		{
			// A PRN found in the table below is not enough on its own; the system must also pass
			// IsSBASID.
			if (IsSBASID(id) == false)
			{
				return SBASType.Invalid;
			}

			SBASType sbasType;
			// A PRN in the SBAS range that is missing from the table gives Invalid, not an
			// exception.
			if (!sbasSystems.TryGetValue(id.PRN, out sbasType))
			{
				return SBASType.Invalid;
			}

			return sbasType;
		}

		public static SVID GetFromHashCode(int hashCode)
		{
			return new SVID((byte)((hashCode & 0xFF00) >> 8), (GNSSType)(hashCode & 0xFF));
		}

		/// <summary>
		/// Retrieves the GNSS system name for a given system.
		/// </summary>
		/// <param name="system">System ID</param>
		/// <returns>GNSS name, or empty string if system is not defined.</returns>
		public static string GetName(GNSSType system)
		{
			// Returns empty when no mapping matches, for example an undefined enum value.
			string retVal = String.Empty;

			// The loop does not stop at the first match, so if a system were listed twice the last
			// entry would win.
			foreach (GNSSSystemMapping map in mappings)
			{
				if (map.System == system)
				{
					retVal = map.Name;
				}
			}

			return retVal;
		}

		public static string GetPrefix(GNSSType system)
		{
			// Same search as GetName. The Invalid entry's prefix is a single space, not an empty
			// string.
			string retVal = String.Empty;

			foreach (GNSSSystemMapping map in mappings)
			{
				if (map.System == system)
				{
					retVal = map.Prefix;
				}
			}

			return retVal;
		}
		#endregion

	}
}
