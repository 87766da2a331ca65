using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
    /// Brimeto.GNSSDirect.RTCSettingsInternet contains the configuration for RTC Mode using the internet server.
	/// </summary>
	/// <remarks>Besides the <see cref="InternetServerType.None"/> member, all other options must be configured
    /// to use RTC over the internet.
    /// Please see the technical reference and integration guide for more information and links.
    /// </remarks>
	[CLSCompliant(true)]
	public sealed class RTCSettingsInternet
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RTCSettingsInternet"/> class.
		/// </summary>
		/// <remarks>The constructed object will not have valid settings.</remarks>
		public RTCSettingsInternet()
		{
			// Server None with a null Uri; the object is not usable until both are set.
			Server = InternetServerType.None;
			Uri = null;
			NTRIPSettings = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RTCSettingsInternet"/> class.
		/// </summary>
		/// <param name="server">The type of server to use.</param>
        /// <param name="sourceBase">The type of network corrections to use.</param>
		/// <param name="uri">The URI to connect to.</param>
        public RTCSettingsInternet(InternetServerType server, SourceBaseType sourceBase, Uri uri)
		{
			Server = server;
            SourceBase = sourceBase;
			Uri = uri;
			// Without NTRIP settings this constructor suits the non-NTRIP server types.
			NTRIPSettings = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RTCSettingsInternet"/> class for use with an NTRIP server.
		/// </summary>
        /// <param name="sourceBase">The type of network corrections to use.</param>
		/// <param name="uri">The URI to connect to.</param>
		/// <param name="ntripSettings">The NTRIP settings.</param>
        public RTCSettingsInternet(SourceBaseType sourceBase, Uri uri, SettingsNTRIP ntripSettings)
		{
			// Server is forced to NTRIP, whatever else the caller has set.
			Server = InternetServerType.NTRIP;
			SourceBase = sourceBase;
			Uri = uri;
			NTRIPSettings = ntripSettings;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RTCSettingsInternet"/> class based on another object.
		/// </summary>
		/// <param name="other">The object to copy settings from.</param>
		public RTCSettingsInternet(RTCSettingsInternet other)
		{
			Server = other.Server;
			SourceBase = other.SourceBase;
			// Uri is immutable, so sharing the reference is enough for a deep copy.
			Uri = other.Uri;

			// NTRIPSettings is mutable, so it is cloned and not shared; a null stays null.
			if (other.NTRIPSettings != null)
			{
				NTRIPSettings = other.NTRIPSettings.Clone();
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Clone the object.
		/// </summary>
		/// <returns>A deep copy of this object.</returns>
		public RTCSettingsInternet Clone()
		{
			return new RTCSettingsInternet(this);
		}

		/// <summary>
		/// Compare RTCSettingsInternet objects
		/// </summary>
		/// <param name="first">The first object to compare to.</param>
		/// <param name="second">The second object to compare to.</param>
		/// <returns><c>true</c> if both objects are equal.</returns>
		public static bool operator ==(RTCSettingsInternet first, RTCSettingsInternet second)
		{
			return Equals(first, second);
		}

		/// <summary>
		/// Compare RTCSettingsInternet objects
		/// </summary>
		/// <param name="first">The first object to compare to.</param>
		/// <param name="second">The second object to compare to.</param>
		/// <returns><c>true</c> if both objects are not equal.</returns>
		public static bool operator !=(RTCSettingsInternet first, RTCSettingsInternet second)
		{
			return !(first == second);
		}

		/// <summary>
		/// Check to if objects are equal
		/// </summary>
		/// <param name="other">The second object to compare to.</param>
		/// <returns><c>true</c> if both objects are equal.</returns>
		public override bool Equals(object other)
		{
			return Equals(other as RTCSettingsInternet);
		}

		/// <summary>
		/// Check to see if another RTC Internet setting is the same.
		/// </summary>
		/// <param name="other">The other RTCSettingsInternet.</param>
		/// <returns><c>true</c> if equal.</returns>
		public bool Equals(RTCSettingsInternet other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// The class is sealed, so this only matters if a subtype is ever allowed.
			if (GetType() != other.GetType())
			{
				return false;
			}

			// The static Equals handles null Uri and null NTRIPSettings on either side, so two
			// nulls compare equal.
			return Server == other.Server
				&& SourceBase == other.SourceBase
				&& Equals(Uri, other.Uri)
				&& Equals(NTRIPSettings, other.NTRIPSettings);
		}

		/// <summary>
		/// Get hashcode (not currently functional)
		/// </summary>
		/// <returns>Always 0</returns>
		public override int GetHashCode()
		{
			// Always zero, because every compared property is settable after construction.
			return 0;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the correction-server type.
		/// </summary>
		public InternetServerType Server { get; set; }

        /// <summary>
        /// Gets or sets the source type.
        /// </summary>
        public SourceBaseType SourceBase { get; set; }

		/// <summary>
		/// Gets or sets the correction-server URI.
		/// </summary>
        public Uri Uri { get; set; }

		/// <summary>
		/// Gets or sets the NTRIP server settings. This is only valid if the <see cref="Server"/> is set to NTRIP.
		/// </summary>
		/// <value>The NTRIP settings.</value>
		public SettingsNTRIP NTRIPSettings { get; set; }
		#endregion
	}
}
