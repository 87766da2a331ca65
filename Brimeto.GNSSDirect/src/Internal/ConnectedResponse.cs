
/*
 * Carries receiver details for a connection. The parameterless constructor leaves Details null,
 * and any caller can replace them.
 */
namespace Brimeto.GNSSDirect.Internal
{
    internal class ConnectedResponse
    {
        public ReceiverDetails Details { get; set; }

        public ConnectedResponse()
        {
            Details = null;
        }
        public ConnectedResponse(ReceiverDetails details)
        {
            Details = details;
        }
    }
}
