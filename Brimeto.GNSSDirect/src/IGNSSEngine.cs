using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Brimeto.GNSSDirect.IGNSSEngine gives access to a receiver through the server.
	/// </summary>
	[CLSCompliant(true)]
	public interface IGNSSEngine : IDisposable
	{
		/// <summary>
		/// Occurs when the server reports an error.
		/// </summary>
		event Action<ServerError> ServerErrorOccurred;

		/// <summary>
		/// Occurs when a receiver has connected.
		/// </summary>
		event Action<ReceiverDetails> Connected;

		/// <summary>
		/// Occurs when a receiver has disconnected.
		/// </summary>
		event Action<ReceiverDisconnect> Disconnected;

		/// <summary>
		/// Occurs when a receiver failed to open or connect.
		/// </summary>
		event Action<ReceiverConnectFailed> ConnectFailed;

		/// <summary>
		/// Occurs when a hardware status is received.
		/// </summary>
		event Action<HardwareStatus> HardwareStatusReceived;

		/// <summary>
		/// Occurs when a week time is received.
		/// </summary>
		event Action<WeekTime> WeekTimeReceived;

		/// <summary>
		/// Occurs when a tracking state is received.
		/// </summary>
		event Action<TrackingState> TrackingStateReceived;

		/// <summary>
		/// Occurs when a position solution is received.
		/// </summary>
		event Action<PositionSolution> PositionSolutionReceived;

		/// <summary>
		/// Occurs when an RTC status is received.
		/// </summary>
		event Action<RTCStatus> RTCStatusReceived;

		/// <summary>
		/// Occurs when an Internet status is received.
		/// </summary>
		event Action<RTCStatusInternet> InternetStatusReceived;

		/// <summary>
		/// Occurs when an OmniSTAR status is received.
		/// </summary>
		event Action<RTCStatusOmniSTAR> OmniSTARStatusReceived;

		/// <summary>
		/// Occurs when an SBAS status is received.
		/// </summary>
		event Action<RTCStatusSBAS> SBASStatusReceived;

		/// <summary>
		/// Occurs when an ITRF epoch status is received.
		/// </summary>
		event Action<RTCStatusITRFEpoch> ITRFEpochStatusReceived;

		/// <summary>
		/// Occurs when an RTX subscription status is received.
		/// </summary>
		event Action<RTXSubscriptionStatus> RTXSubscriptionStatusReceived;

		/// <summary>
		/// Occurs when the receiver configuration is changing.
		/// </summary>
		event Action<ReceiverConfigurationChanging> ConfigurationChanging;

		/// <summary>
		/// Occurs when the receiver configuration has changed.
		/// </summary>
		event Action<ReceiverConfigurationChanged> ConfigurationChanged;

		/// <summary>
		/// Occurs when a configuration change was denied.
		/// </summary>
		event Action<ReceiverConfigurationDenied> ConfigurationChangeDenied;

		/// <summary>
		/// Occurs when a receiver operation is occurring.
		/// </summary>
		event Action<ReceiverOperationOccurring> OperationOccurring;

		/// <summary>
		/// Occurs when a receiver operation has occurred.
		/// </summary>
		event Action<ReceiverOperationOccurred> OperationOccurred;

		/// <summary>
		/// Occurs when a receiver operation request was denied.
		/// </summary>
		event Action<ReceiverOperationDenied> OperationRequestDenied;

		/// <summary>
		/// Whether a receiver is connected.
		/// </summary>
		bool IsConnected { get; }

		/// <summary>
		/// Details of the connected receiver.
		/// </summary>
		ReceiverDetails Details { get; }

		/// <summary>
		/// The last hardware status.
		/// </summary>
		HardwareStatus HardwareStatus { get; }

		/// <summary>
		/// The last week time.
		/// </summary>
		WeekTime WeekTime { get; }

		/// <summary>
		/// The last tracking state.
		/// </summary>
		TrackingState TrackingState { get; }

		/// <summary>
		/// The last position solution.
		/// </summary>
		PositionSolution PositionSolution { get; }

		/// <summary>
		/// The last RTC status.
		/// </summary>
		RTCStatus RTCStatus { get; }

		/// <summary>
		/// The last Internet status.
		/// </summary>
		RTCStatusInternet InternetStatus { get; }

		/// <summary>
		/// The last OmniSTAR status.
		/// </summary>
		RTCStatusOmniSTAR OmniSTARStatus { get; }

		/// <summary>
		/// The last SBAS status.
		/// </summary>
		RTCStatusSBAS SBASStatus { get; }

		/// <summary>
		/// The last ITRF epoch status.
		/// </summary>
		RTCStatusITRFEpoch ITRFEpochStatus { get; }

		/// <summary>
		/// The last RTX subscription status.
		/// </summary>
		RTXSubscriptionStatus RTXSubscriptionStatus { get; }

		/// <summary>
		/// The receiver configuration.
		/// </summary>
		ReceiverConfiguration Configuration { get; set; }

		/// <summary>
		/// Initialize the engine with a server port.
		/// </summary>
		/// <param name="serverPort">The server port.</param>
		/// <param name="authorizationInfo">The authorization information.</param>
		void Initialize(int serverPort, AuthorizationInfo authorizationInfo);

		/// <summary>
		/// Initialize the engine with a server location.
		/// </summary>
		/// <param name="serverLocation">The server location.</param>
		/// <param name="authorizationInfo">The authorization information.</param>
		void Initialize(Uri serverLocation, AuthorizationInfo authorizationInfo);

		/// <summary>
		/// Connect to a receiver.
		/// </summary>
		/// <param name="connectionDetails">The connection details.</param>
		void Connect(Uri connectionDetails);

		/// <summary>
		/// Disconnect from the receiver.
		/// </summary>
		void Disconnect();

		/// <summary>
		/// Reset the receiver.
		/// </summary>
		void Reset();

		/// <summary>
		/// Power down the receiver.
		/// </summary>
		void PowerDown();

		/// <summary>
		/// Install an option on the receiver.
		/// </summary>
		/// <param name="optionKey">The option key.</param>
		void InstallOption(string optionKey);
	}
}
