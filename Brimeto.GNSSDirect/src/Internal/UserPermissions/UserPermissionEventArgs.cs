/*
 * Event data holding a string Id and an IntPtr handle, both with public setters. Until they are
 * set they stay null and IntPtr.Zero.
 */
using System;

namespace Brimeto.GNSSDirect.Internal.UserPermissions
{
    internal class UserPermissionEventArgs : EventArgs
    {
        public string Id
        {
            get;
            set;
        }

        public IntPtr CallingAppHandle
        {
            get;
            set;
        }
    }
}
