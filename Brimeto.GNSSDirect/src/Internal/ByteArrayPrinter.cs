/*
 * Walks the array in rows of sixteen, writing each byte's hex value into the row while collecting
 * its character form in a second builder, which is appended at the row's end.
 */
using System.Text;

namespace Brimeto.GNSSDirect.Internal
{
    /// <summary>
    /// Formats bytes for the trace log: sixteen a line, as an offset, hex values and printable
    /// characters.
    /// </summary>
    internal static class ByteArrayPrinter
    {
        public static string PrettyPrint(byte[] data)
        {
            StringBuilder text = new StringBuilder();
            for (int offset = 0; offset < data.Length; offset += 16)
            {
                StringBuilder characters = new StringBuilder();
                text.AppendFormat("{0:X4}  ", offset);
                // The last row is padded with three spaces for each missing byte, so its character
                // column lines up; for example, 20 bytes give a second row of 4 values and 12
                // blanks.
                for (int index = offset; index < offset + 16; index++)
                {
                    if (index < data.Length)
                    {
                        text.AppendFormat("{0:X2} ", data[index]);
                        // Only printable ASCII from 0x20 to 0x7E is shown as itself.
                        characters.Append((data[index] >= 0x20 && data[index] < 0x7F) ? (char)data[index] : '.');
                    }
                    else
                    {
                        text.Append("   ");
                    }
                }
                text.Append(' ').Append(characters).AppendLine();
            }
            return text.ToString();
        }
    }
}
