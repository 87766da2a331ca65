using System.Diagnostics;
using System.IO;

namespace Brimeto.GNSSDirect.Internal.Activation.WinDesk
{
    internal class WinDeskProcessHandler : IProcessHandler
    {
        // Launch the process...
        public void StartGNSSStatus(bool minimized)
        {
            // "-m" asks the status application to start minimized; an empty argument starts it
            // normally.
            string args = minimized ? "-m" : string.Empty;
            using (Process.Start(GNSSStatusPath,args))
            {
                // Only the start is needed; the process handle is released here.
            }
        }

        //Find the path to GNSSStatus.exe
        private static string GNSSStatusPath
        {
            get
            {
                // The presence of the 32-bit program folder is taken to mean a 64-bit system,
                // which selects a different install path.
                if (Directory.Exists(@"C:\Program Files (x86)"))
                    return @"C:\Program Files (x86)\Brimeto\GNSS Status\GNSSStatus.exe";
                else
                    return @"C:\Program Files\Brimeto\GNSS Status\GNSSStatus.exe";
            }
        }
    }
}
