/*
 * Passes a user's permission answer to another process. It writes a command line such as
 * "permresp" plus the request Guid into a per-user registry value, then signals a named auto-reset
 * event that the other side waits on.
 */
using System;
using Microsoft.Win32;

namespace Brimeto.GNSSDirect.Internal.Activation
{
    internal static class ServiceResponder
    {
        private const string _activationKey = "B7B52551-EC9B-4627-8FF0-53809C1F0190";
        private const string _appKey = @"Software\Brimeto\GNSSStatus";
        private const string _appValue = "CmdLine";
        /// <summary>
        /// Created when the class is first used. If CreateEvent returned a zero handle, every Set
        /// call does nothing.
        /// </summary>
        private static NamedEvent _activateEvent = new NamedEvent(_activationKey);

        // The server will write to a registry key and set an event that the client is listening for, in response to the user response.
        public static void UserPermissionResponse(Guid requestId)
        {
            string param = string.Format("permresp {0}", requestId.ToString());
            WriteToRegistryAndFireEvent(param);
        }

        private static void WriteToRegistryAndFireEvent(string param)
        {
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey key = hkcu.OpenSubKey(_appKey, true);
            if (key == null)
                key = hkcu.CreateSubKey(_appKey);
            try
            {
                key.SetValue(_appValue, param);
                key.Flush();
            }
            catch (Exception ex) { Log.Instance<NamedEvent>(_activateEvent).InfoFormat(ex.Message); }
            finally { key.Close(); }

            // The event is set only after the write and flush, so a waiter woken by it reads the
            // new value. It is still set when the write threw, which is only logged.
            _activateEvent.Set();
        }
    }
}
