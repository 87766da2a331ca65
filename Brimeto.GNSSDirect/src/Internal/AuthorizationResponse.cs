
/*
 * Holds an authorization answer as one of three outcomes. The parameterless constructor defaults
 * to NotAuthorised, so an unset response never reads as authorised.
 */
namespace Brimeto.GNSSDirect.Internal
{
    internal class AuthorizationResponse
    {
        public enum ResponseType
        {
            NotAuthorised,
            Authorised,
            ClientTooOld
        }

        public ResponseType Response { get; private set; }

        public AuthorizationResponse()
        {
            Response = ResponseType.NotAuthorised;
        }

        public AuthorizationResponse(ResponseType response)
        {
            Response = response;
        }
    }
}
