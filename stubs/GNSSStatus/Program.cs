// Stand-in for the GNSS Status service, the separate server program that GNSS Direct clients talk to.
// It listens on 127.0.0.1 (the port given as its argument, else a free one), registers
// tcp://127.0.0.1:<port>/ where the activator looks for it, answers pings, and refuses every
// authorization request: it stands in for the service's check of the application's licence key,
// which always refuses. It frames packets with the project's own PacketFramer.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brimeto.GNSSDirect.Internal;
using Brimeto.GNSSDirect.Internal.Activation;

namespace GNSSStatus
{
    internal static class Program
    {
        private const byte NotAuthorised = 0;

        private static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 0);
            listener.Start();
            var location = new Uri("tcp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            new RegistryAccessor().SaveServerUri(location);
            Console.WriteLine(location);

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (var framer = new PacketFramer())
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[4096];
                    int count;
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        for (int index = 0; index < count; index++)
                        {
                            byte[] packetData = null;
                            if (framer.ReadPacket(buffer[index], ref packetData))
                            {
                                byte[] reply = Answer((SystemPacketID)framer.PacketID);
                                if (reply != null)
                                {
                                    stream.Write(reply, 0, reply.Length);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A client that goes away ends its session.
                }
            }
        }

        private static byte[] Answer(SystemPacketID id)
        {
            switch (id)
            {
                case SystemPacketID.Ping:
                    return PacketFramer.CreatePacket((ushort)SystemPacketID.PingResponse, null);
                case SystemPacketID.RequestAuthorization:
                    return PacketFramer.CreatePacket((ushort)SystemPacketID.AuthorizationResponse, new[] { NotAuthorised });
                default:
                    return null;
            }
        }
    }
}
