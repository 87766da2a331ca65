/*
 * Protocol message codes stored as ushort values. SystemPacketID covers session messages such as
 * ping, authorization and client close. GNSSPacketID groups codes into numeric blocks for
 * requests, configuration, operations, events and status. A member with no explicit value takes
 * the previous value plus one, so reordering members changes the codes.
 */
namespace Brimeto.GNSSDirect.Internal
{
    internal enum SystemPacketID : ushort
    {
        None = 0,
        Ping = 0x0001,
        PingResponse = 0x0002,
        RequestAuthorization = 0x0003,
        AuthorizationResponse = 0x0004,
        UnauthorizedAccessResponse = 0x0005,
        RequestClientClose = 0x0006
    }

	internal enum GNSSPacketID : ushort
	{
        None = 0,
		ConnectRequest = 1000,
		/// <summary>
		/// Resolves to 1001; a member inserted above it would shift this code.
		/// </summary>
		DisconnectRequest,
        UserPermissionRequest = 2001,
        ConfigurationChangeRequest = 4004,
        ConfigurationChanging,
        ConfigurationChanged,
        ConfigurationChangeDenied,
        ConfigurationChangingReceivedAck,
        ResetRequest = 5000,
        PowerDownRequest,
        InstallOptionRequest,
        Connected = 6001,
        Disconnected,
        OperationOccurring,
        OperationOccurred,
        OperationRequestDenied,
        OperationOccurringAck,
        /// <summary>
        /// Counted from Connected = 6001, this resolves to 6007.
        /// </summary>
        ConnectFailed,
        HardwareStatusReceived = 7000,
        WeekTimeReceived,
        TrackingStateReceived,
        PositionSolutionReceived,
        RTCStatusReceived,
        InternetStatusReceived,
        SBASStatusReceived,
        OmniSTARStatusReceived,
        ITRFEpochStatusReceived,
        RTXSubscriptionStatusReceived,
	}
}
