/*
 * Declares the kernel32 and Shell32 entry points used for signalling between processes. Named
 * events are wrapped by NamedEvent, and named mutexes by the two helpers at the end. A handle
 * returned by GetNamedMutex is meant to be given back through ReleaseNamedMutex, which both
 * releases it and closes it.
 */
using System.Runtime.InteropServices;
using System;
using System.Text;

namespace Brimeto.GNSSDirect.Internal.Activation.WinDesk
{
    internal static class WinDeskNative
    {
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset,
           bool bInitialState, string lpName);

        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool ResetEvent(IntPtr hEvent);

        /// <summary>
        /// Returns 0 when the object is signalled within wait milliseconds. NamedEvent.Wait treats
        /// any other result, whether timeout or failure, as false.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, int wait);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool InitialOwner, string MutexName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        [DllImport("Shell32.dll")]
        public static extern int SHGetSpecialFolderPath(IntPtr hwndOwner,
            StringBuilder lpszPath, int nFolder, bool fCreate);

        [DllImportAttribute("kernel32.dll", EntryPoint = "CloseHandle", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int CloseHandle(IntPtr hObject);

        public static IntPtr GetNamedMutex(bool initiallyOwned, string name, out bool createdNew)
        {
            IntPtr handle = WinDeskNative.CreateMutex(IntPtr.Zero, initiallyOwned, name);
            // This must be read straight after CreateMutex, which declares SetLastError for this
            // reason. Another interop call in between could overwrite the error code.
            long err = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            // When the name is already in use, CreateMutex still returns a handle to the existing
            // mutex. The last error then tells the two cases apart, so createdNew is false only
            // for ERROR_ALREADY_EXISTS.
            createdNew = err != Native.ERROR_ALREADY_EXISTS;

            return handle;
        }

        public static void ReleaseNamedMutex(IntPtr mutexHandle)
        {
            if (mutexHandle != IntPtr.Zero)
            {
                // Ownership is given up before the handle is closed. The ReleaseMutex result is
                // ignored, so the handle is closed even if this thread did not own the mutex.
                ReleaseMutex(mutexHandle);
                CloseHandle(mutexHandle);
            }
        }
    }
}
