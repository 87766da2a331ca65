/*
 * Reads, writes and blanks one string value under a per-user registry key.
 * GNSSDirectServiceActivator uses it as the meeting point with the started server: Locate calls
 * ClearServerUri, starts the process, then polls GetServerUri until a URI appears or the timeout
 * passes. Each method opens the key, works inside try/finally so the key is always closed once
 * opened, and swallows exceptions, reporting failure as false or a null Uri.
 */
using Microsoft.Win32;
using System;

namespace Brimeto.GNSSDirect.Internal.Activation
{
    internal class RegistryAccessor
    {
        private const string _key = @"Software\Brimeto\GNSSStatus";
        private const string _serverSubKey = "GNSSDirectServerUri";

        public RegistryAccessor()
        {
        }

        public bool SaveServerUri(Uri newUri)
        {
            RegistryKey hkcu = Registry.CurrentUser;
            // The key is opened writable and created if missing, so the SetValue below always has
            // a key to write to.
            RegistryKey key = hkcu.OpenSubKey(_key, true);
            if (key == null)
                key = hkcu.CreateSubKey(_key);
            try
            {
                // A null newUri throws here and is caught, so the method returns false instead of
                // failing the caller.
                key.SetValue(_serverSubKey, newUri.ToString());
                key.Flush();
                return true;
            }
            catch (Exception)
            {
                //If we catch an exception here then client activation will timeout
            }
            finally
            {
                key.Close();
            }
            return false;
        }

        public bool ClearServerUri()
        {
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey key = hkcu.OpenSubKey(_key, true);
            if (key == null)
                key = hkcu.CreateSubKey(_key);

            try
            {
                // The value is blanked, not deleted. GetServerUri treats an empty string as no
                // URI, so polling reads null until a real one is written.
                key.SetValue(_serverSubKey, string.Empty);
                key.Flush();
            }
            catch (Exception)
            {
                //If we catch an exception here then client activation will timeout
                return false;
            }
            finally
            {
                key.Close();
            }
            return true;
        }

        public Uri GetServerUri()
        {
            RegistryKey hkcu = Registry.CurrentUser;
            // Opened read-only. A missing key gives null here, with no exception, and the method
            // returns null.
            RegistryKey key = hkcu.OpenSubKey(_key);
            Uri serverUri = null;

            if (key != null)
            {
                try
                {
                    var serverUriString = (string)key.GetValue(_serverSubKey);
                    // An empty or missing value yields null. A malformed string makes new Uri
                    // throw, which is caught, so the result is null as well.
                    if (!string.IsNullOrEmpty(serverUriString))
                        serverUri = new Uri(serverUriString);
                }
                catch (Exception)
                {
                    //If we catch an exception here then client activation will timeout
                }
                finally
                {
                    key.Close();
                }
            }

            return serverUri;
        }
    }
}
