using System.Security.Principal;

// ReSharper disable once CheckNamespace

namespace Brimeto.GNSSDirect.Internal.Activation
{
    /// <summary>
    /// Constants for Win32 calls; their values must match the Windows definitions.
    /// </summary>
    internal static class Native
    {
        /// <summary>
        /// The Win32 error code returned when a named object, such as a mutex, already exists.
        /// </summary>
        public const long ERROR_ALREADY_EXISTS = 183;

        #region Shell IDs

        /// <summary>
        /// The Windows shell folder identifiers passed to shell folder lookups.
        /// </summary>
        public const int CSIDL_FONTS            =   0x0014; // Fonts directory
        public const int CSIDL_PROGRAM          =   0x0002; // Start Menu programs directory
        public const int CSIDL_PROGRAM_FILES    =   0x0026; // Program Files directory
        public const int CSIDL_MY_DOCUMENTS     =   0x0005; // My Documents directory
        public const int CSIDL_START_MENU       =   0x000B; // Start Menu directory
        public const int CSIDL_STARTUP          =   0x0007; // Startup directory
        public const int CSIDL_FAVORITES        =   0x0006; // Favorites directory

        #endregion
    }
}
