/*
 * Carries the Guid that identifies a permission request. The parameterless constructor leaves it
 * at its default until the public setter assigns one.
 */
using System;

namespace Brimeto.GNSSDirect.Internal
{
    internal class UserPermissionRequest
    {
        public UserPermissionRequest()
        {
        }

        public UserPermissionRequest(Guid requestIdentifier)
        {
            Identifier = requestIdentifier;
        }

        public Guid Identifier { get; set; }
    }
}
