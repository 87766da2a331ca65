/*
 * Names one option to install by its key. The parameterless constructor leaves OptionKey null. The
 * other constructor throws ArgumentNullException for null and ArgumentException for an empty
 * string.
 */
using System;

namespace Brimeto.GNSSDirect.Internal
{
    internal class InstallOptionRequest
    {
        public string OptionKey { get; internal set; }
        public InstallOptionRequest()
        {

        }

        public InstallOptionRequest(string optionKey)
        {
            if (optionKey == null)
                throw new ArgumentNullException();

            // Only an empty string can reach this check, since null was rejected above.
            // Whitespace-only keys pass.
            if (string.IsNullOrEmpty(optionKey))
                throw new ArgumentException();

            OptionKey = optionKey;
        }

    }
}
