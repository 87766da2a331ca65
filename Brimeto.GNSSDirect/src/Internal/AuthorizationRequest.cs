/*
 * Carries an application's authorization details. The second constructor rejects null and builds a
 * fresh AuthorizationInfo from the given AppID, AppName and AuthorizationKey, rather than keeping
 * the caller's object.
 */
using System;

namespace Brimeto.GNSSDirect.Internal
{
    internal class AuthorizationRequest
    {
        public AuthorizationInfo AuthorizationInfo { get; private set; }

        public AuthorizationRequest()
        {
            AuthorizationInfo = new AuthorizationInfo();
        }

        public AuthorizationRequest(AuthorizationInfo authorizationInfo)
        {
            if (authorizationInfo == null)
                throw new ArgumentNullException();

            AuthorizationInfo = new AuthorizationInfo(authorizationInfo.AppID, authorizationInfo.AppName, authorizationInfo.AuthorizationKey);
        }
    }
}
