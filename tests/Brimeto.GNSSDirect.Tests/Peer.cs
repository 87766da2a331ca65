using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.GNSSDirect.Internal;
using Xunit;

// Every test shares HKCU\Software\Brimeto\GNSSStatus, so none runs in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brimeto.GNSSDirect.Tests
{
    /// <summary>
    /// The service's side of one connection, played by a test: it frames what the engine sends and
    /// answers each authorization request with the response it was given (none for null).
    /// </summary>
    internal sealed class Peer : IDisposable
    {
        public const byte Authorised = 1;
        public const byte NotAuthorised = 0;

        public static readonly Uri Receiver = new Uri("bth://001A2B3C4D5E/");

        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly BlockingCollection<Tuple<ushort, byte[]>> _received = new BlockingCollection<Tuple<ushort, byte[]>>();
        private readonly byte? _authorization;
        private readonly ManualResetEventSlim _accepted = new ManualResetEventSlim();
        private TcpClient _client;

        public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();

        public Peer(byte? authorization = Authorised)
        {
            _authorization = authorization;
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public Uri Location
        {
            get { return new Uri("tcp://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/"); }
        }

        /// <summary>
        /// A new engine initialized for this peer with test credentials.
        /// </summary>
        public GNSSEngine Engine()
        {
            var engine = new GNSSEngine();
            engine.Initialize(Location, new AuthorizationInfo(new Guid("6f1d3a52-0c4e-4b8e-9a51-2d7c8e9f0a13"), "Tests", "TEST_KEY"));
            return engine;
        }

        /// <summary>
        /// An engine that has connected to this peer and asked for the receiver.
        /// </summary>
        public GNSSEngine Connecting()
        {
            GNSSEngine engine = Engine();
            engine.Connect(Receiver);
            Expect(GNSSPacketID.ConnectRequest);
            return engine;
        }

        /// <summary>
        /// An engine whose receiver has reported Connected.
        /// </summary>
        public GNSSEngine Connected()
        {
            GNSSEngine engine = Connecting();
            Send(GNSSPacketID.Connected, Wire.Bytes("R2", "5012345", "5.10", "", true, false, true, false, true, false));
            Wire.Until(() => engine.IsConnected);
            return engine;
        }

        public void Send(object id, byte[] data = null)
        {
            _accepted.Wait(5000);
            byte[] packet = PacketFramer.CreatePacket(Convert.ToUInt16(id), data);
            _client.GetStream().Write(packet, 0, packet.Length);
        }

        /// <summary>
        /// The data of the next packet with this id, skipping others; fails after five seconds.
        /// </summary>
        public byte[] Expect(object id)
        {
            Tuple<ushort, byte[]> packet;
            while (_received.TryTake(out packet, 5000))
            {
                if (packet.Item1 == Convert.ToUInt16(id))
                {
                    return packet.Item2;
                }
            }
            throw new Xunit.Sdk.XunitException("No " + id + " packet arrived");
        }

        /// <summary>
        /// True when no packet with this id arrives within the time given.
        /// </summary>
        public bool Receives(object id, int milliseconds)
        {
            Tuple<ushort, byte[]> packet;
            while (_received.TryTake(out packet, milliseconds))
            {
                if (packet.Item1 == Convert.ToUInt16(id))
                {
                    return true;
                }
            }
            return false;
        }

        public void Dispose()
        {
            _listener.Stop();
            if (_client != null)
            {
                _client.Close();
            }
        }

        private void Serve()
        {
            try
            {
                _client = _listener.AcceptTcpClient();
                _accepted.Set();
                Stream stream = _client.GetStream();
                var framer = new PacketFramer();
                byte[] data = null;
                int value;
                while ((value = stream.ReadByte()) >= 0)
                {
                    if (!framer.ReadPacket((byte)value, ref data))
                    {
                        continue;
                    }
                    if (framer.PacketID == (ushort)SystemPacketID.RequestAuthorization && _authorization.HasValue)
                    {
                        Send(SystemPacketID.AuthorizationResponse, new[] { _authorization.Value });
                    }
                    _received.Add(Tuple.Create(framer.PacketID, data));
                }
            }
            catch (Exception)
            {
                // The test closed the connection.
            }
            Ended.Set();
        }
    }

    /// <summary>
    /// Payloads in the wire format, and waits for what the engine raises on its own threads.
    /// </summary>
    internal static class Wire
    {
        public static byte[] Bytes(params object[] fields)
        {
            using (var stream = new MemoryStream())
            {
                foreach (object field in fields)
                {
                    if (field is string) PacketFramer.Write(stream, (string)field);
                    else if (field is byte) stream.WriteByte((byte)field);
                    else if (field is bool) stream.WriteByte((bool)field ? (byte)1 : (byte)0);
                    else if (field is short) PacketFramer.Write(stream, BitConverter.GetBytes((short)field));
                    else if (field is ushort) PacketFramer.Write(stream, BitConverter.GetBytes((ushort)field));
                    else if (field is int) PacketFramer.Write(stream, BitConverter.GetBytes((int)field));
                    else if (field is uint) PacketFramer.Write(stream, BitConverter.GetBytes((uint)field));
                    else if (field is long) PacketFramer.Write(stream, BitConverter.GetBytes((long)field));
                    else if (field is double) PacketFramer.Write(stream, BitConverter.GetBytes((double)field));
                    else if (field is Guid) PacketFramer.Write(stream, ((Guid)field).ToByteArray());
                    else throw new ArgumentException(field.GetType().Name);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The data of a packet that PacketConverter made.
        /// </summary>
        public static byte[] Payload(byte[] packet)
        {
            var framer = new PacketFramer();
            byte[] data = null;
            foreach (byte value in packet)
            {
                framer.ReadPacket(value, ref data);
            }
            return data;
        }

        public static void Until(Func<bool> condition)
        {
            for (int wait = 0; !condition(); wait += 20)
            {
                Assert.True(wait < 5000, "timed out");
                Thread.Sleep(20);
            }
        }

        public static T Result<T>(this TaskCompletionSource<T> source, int milliseconds = 5000)
        {
            Assert.True(source.Task.Wait(milliseconds), "timed out");
            return source.Task.Result;
        }
    }
}
