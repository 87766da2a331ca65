using System;
using System.IO;
using System.Text;

namespace Brimeto.GNSSDirect.Internal
{
    /// <summary>
    /// The wire format between a client and the GNSS Status service. One frame is:
    /// <code>
    /// STX (0x02) | id (UInt16) | length (Int32) | data (length bytes) | ETX (0x03)
    /// </code>
    /// Numbers are in the byte order BitConverter writes. A frame without data has length 0.
    /// Inside the data, a bool is one byte (0 or 1), a Guid is its 16 ToByteArray bytes and a
    /// string is its UTF-8 byte count (Int32) followed by those bytes. ReadPacket takes the
    /// received bytes one at a time; bytes before an STX are skipped, and a frame whose last byte
    /// is not ETX is dropped.
    /// </summary>
    internal sealed class PacketFramer : IDisposable
    {
        private const byte _startOfFrame = 0x02;
        private const byte _endOfFrame = 0x03;
        private const int _headerLength = 7;

        private readonly MemoryStream _frame = new MemoryStream();
        private int _dataLength;

        /// <summary>
        /// The id of the frame that ReadPacket completed last.
        /// </summary>
        public ushort PacketID { get; private set; }

        public static byte[] CreatePacket(ushort id, byte[] data)
        {
            using (MemoryStream packetStream = new MemoryStream())
            {
                int length = (data == null) ? 0 : data.Length;
                Write(packetStream, _startOfFrame);
                Write(packetStream, BitConverter.GetBytes(id));
                Write(packetStream, BitConverter.GetBytes(length));
                if (length > 0)
                {
                    Write(packetStream, data);
                }
                Write(packetStream, _endOfFrame);
                return packetStream.ToArray();
            }
        }

        /// <summary>
        /// Returns true, with the frame's data (empty when it has none), once the byte that
        /// completes a frame arrives.
        /// </summary>
        public bool ReadPacket(byte data, ref byte[] packetData)
        {
            if (_frame.Length == 0 && data != _startOfFrame)
            {
                return false;
            }

            _frame.WriteByte(data);
            if (_frame.Length == _headerLength)
            {
                _dataLength = BitConverter.ToInt32(_frame.GetBuffer(), 3);
            }
            if (_frame.Length < _headerLength || _frame.Length < _headerLength + _dataLength + 1)
            {
                return false;
            }

            byte[] frame = _frame.ToArray();
            _frame.SetLength(0);
            if (data != _endOfFrame)
            {
                return false;
            }

            PacketID = BitConverter.ToUInt16(frame, 1);
            packetData = new byte[_dataLength];
            Array.Copy(frame, _headerLength, packetData, 0, _dataLength);
            return true;
        }

        public void Dispose()
        {
            _frame.Dispose();
        }

        public static void Write(Stream stream, byte value)
        {
            stream.WriteByte(value);
        }

        public static void Write(Stream stream, byte[] value)
        {
            stream.Write(value, 0, value.Length);
        }

        public static void Write(Stream stream, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write(stream, BitConverter.GetBytes(bytes.Length));
            Write(stream, bytes);
        }

        public static byte GetByte(byte[] data, ref int index)
        {
            return data[index++];
        }

        public static bool GetBool(byte[] data, ref int index)
        {
            return GetByte(data, ref index) != 0;
        }

        public static short GetInt16(byte[] data, ref int index)
        {
            return Get(data, ref index, sizeof(short), BitConverter.ToInt16);
        }

        public static ushort GetUInt16(byte[] data, ref int index)
        {
            return Get(data, ref index, sizeof(ushort), BitConverter.ToUInt16);
        }

        public static int GetInt32(byte[] data, ref int index)
        {
            return Get(data, ref index, sizeof(int), BitConverter.ToInt32);
        }

        public static uint GetUInt32(byte[] data, ref int index)
        {
            return Get(data, ref index, sizeof(uint), BitConverter.ToUInt32);
        }

        public static long GetInt64(byte[] data, ref int index)
        {
            return Get(data, ref index, sizeof(long), BitConverter.ToInt64);
        }

        public static double GetDouble(byte[] data, ref int index)
        {
            return Get(data, ref index, sizeof(double), BitConverter.ToDouble);
        }

        public static Guid GetGuid(byte[] data, ref int index)
        {
            byte[] bytes = new byte[16];
            Array.Copy(data, index, bytes, 0, bytes.Length);
            index += bytes.Length;
            return new Guid(bytes);
        }

        public static string GetString(byte[] data, ref int index)
        {
            int length = GetInt32(data, ref index);
            string value = Encoding.UTF8.GetString(data, index, length);
            index += length;
            return value;
        }

        private static T Get<T>(byte[] data, ref int index, int size, Func<byte[], int, T> convert)
        {
            T value = convert(data, index);
            index += size;
            return value;
        }
    }
}
