using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.RTCStatusInternet is a data structure containing RTC Internet source statistics.
	/// </summary>
	/// <seealso cref="Brimeto.GNSSDirect.IGNSSEngine.InternetStatus"/>
	[CLSCompliant(true)]
	public sealed class RTCStatusInternet
	{
        /// <summary>
        /// Copy constructor
        /// </summary>
        public RTCStatusInternet(RTCStatusInternet other)
        {
            if (other == null)
            {
                throw new ArgumentNullException();
            }

            ServerType = other.ServerType;
            IsConnected = other.IsConnected;
            ConnectionError = other.ConnectionError;
            BytesReceived = other.BytesReceived;
            TimeConnected = other.TimeConnected;
        }

        /// <summary>
        /// Constructor
        /// </summary>
		internal RTCStatusInternet()
		{
            // ConnectionError is left at its default, InternetConnectionError.None.
            ServerType = InternetServerType.None;
            IsConnected = false;
            BytesReceived = 0;
            TimeConnected = 0;
		}

		/// <summary>
		/// Type of Internet server.
		/// </summary>
		public InternetServerType ServerType { get; internal set; }			//N022

        /// <summary>
        /// Whether the service is connected to the Internet server
        /// </summary>
        public bool IsConnected { get; internal set; }							//N023

        /// <summary>
		/// Current connection error (only valid while <see cref="IsConnected"/> is <c>false</c>)
		/// </summary>
		public InternetConnectionError ConnectionError { get; internal set; }	//N024

		/// <summary>
        /// Running count of Internet data bytes received
        /// </summary>
        public long BytesReceived { get; internal set; }							//N038

        /// <summary>
        /// Connection time in seconds
        /// </summary>
        public long TimeConnected { get; internal set; }							//N035
	}
}
