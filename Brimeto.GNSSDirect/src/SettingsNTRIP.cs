using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
    /// Brimeto.GNSSDirect.SettingsNTRIP contains configuration for an NTRIP server.
    /// Please see the technical reference and integration guide for more information and links.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class SettingsNTRIP
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsNTRIP"/> class.
		/// </summary>
		public SettingsNTRIP()
		{
			// Every field starts null; Equals treats two nulls as equal.
			SourceDetails = null;
			Username = null;
			Password = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsNTRIP"/> class.
		/// </summary>
		/// <param name="sourceDetails">The source details.</param>
		/// <param name="userID">The user ID.</param>
		/// <param name="password">The password.</param>
		public SettingsNTRIP(string sourceDetails, string userID, string password)
		{
			SourceDetails = sourceDetails;
			Username = userID;
			Password = password;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsNTRIP"/> class from another object.
		/// </summary>
		/// <param name="other">The other.</param>
		public SettingsNTRIP(SettingsNTRIP other)
		{
			// Strings are immutable, so copying the references makes a complete copy.
			SourceDetails = other.SourceDetails;
			Username = other.Username;
			Password = other.Password;
		}

		/// <summary>
		/// Gets or sets the NTRIP source details.
		/// </summary>
		/// <value>The source details.</value>
		public string SourceDetails { get; set; }

		/// <summary>
		/// Gets or sets the username.
		/// </summary>
		/// <value>The username.</value>
		public string Username { get; set; }

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password { get; set; }

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public SettingsNTRIP Clone()
		{
			return new SettingsNTRIP(this);
		}

		/// <summary>
		/// Compares two objects to each other.
		/// </summary>
		/// <param name="first">The first object.</param>
		/// <param name="second">The second object.</param>
		/// <returns><c>true</c> if both objects are the same.</returns>
		public static bool operator ==(SettingsNTRIP first, SettingsNTRIP second)
		{
			return Equals(first, second);
		}

		/// <summary>
		/// Determines whether two objects are not equal
		/// </summary>
		/// <param name="first">The first object.</param>
		/// <param name="second">The second object.</param>
		/// <returns><c>true</c> if the objects are not equal</returns>
		public static bool operator !=(SettingsNTRIP first, SettingsNTRIP second)
		{
			return !(first == second);
		}

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="o">The object to compare with the current object.</param>
        /// <returns><c>true</c> if <paramref name="o" /> is equal to this instance, <c>false</c> otherwise.</returns>
        public override bool Equals(object o)
		{
			// Unlike the other settings classes, the null and type checks live in Equals(object),
			// and the typed overload calls it.
			if (ReferenceEquals(o, null))
			{
				return false;
			}
			if (ReferenceEquals(this, o))
			{
				return true;
			}
			if (GetType() != o.GetType())
			{
				return false;
			}
		    SettingsNTRIP other = (SettingsNTRIP) o;
			// The source and user name are compared without regard to case under the invariant
			// culture, so "User" equals "user"; the password must match exactly.
			return StringComparer.InvariantCultureIgnoreCase.Equals(SourceDetails, other.SourceDetails)
			       && StringComparer.InvariantCultureIgnoreCase.Equals(Username, other.Username)
			       && StringComparer.Ordinal.Equals(Password, other.Password);
		}

        /// <summary>
        /// Determines whether the specified <see cref="SettingsNTRIP" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns><c>true</c> if <paramref name="other" /> is equal to this instance, <c>false</c> otherwise.</returns>
        public bool Equals(SettingsNTRIP other)
		{
			// The cast to object picks the Equals(object) overload; without it this call would
			// recurse forever.
			return Equals((object)other);
		}

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash code for the object.</returns>
        public override int GetHashCode()
		{
			// Always zero, because the strings can be changed after construction.
			return 0;
		}
	}
}
