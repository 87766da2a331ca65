/*
 * Exercises the Adapter entry points getDevices, gnssConnect, gnssDisconnect and writeToLog,
 * checking their result strings, the data passed to the update callback and the log.txt file.
 * Tests that need a receiver put an engine tied to a test Peer into the private _gnssEngine field
 * by reflection and invoke SubscribeToEvents, so the adapter reacts to that peer's packets. The
 * log file and the saved server location are shared by every test, and several assertions look
 * only at the log's last line.
 */
using System;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Brimeto.GNSSDirect.Internal;
using Brimeto.GNSSDirect.Internal.Activation;
using valreren;
using Xunit;

namespace Brimeto.GNSSDirect.Tests
{
    public class AdapterTests
    {
        /// <summary>
        /// The tests read the log from the folder of the assembly that holds Adapter.
        /// </summary>
        private static readonly string LogFile = Path.Combine(Path.GetDirectoryName(typeof(Adapter).Assembly.Location), "log.txt");

        /// <summary>
        /// Builds the dynamic object the adapter methods take: an address and an update callback,
        /// which by default completes at once with null.
        /// </summary>
        private static dynamic Input(string address, Func<object, Task<object>> update = null)
        {
            dynamic input = new ExpandoObject();
            input.address = address;
            input.update = update ?? (data => Task.FromResult<object>(null));
            return input;
        }

        /// <summary>
        /// An adapter holding an engine initialized for a test's peer where CreateGNSSEngine would
        /// have left its own, with no server registered for activation to replace it.
        /// </summary>
        private static Adapter AdapterOver(GNSSEngine engine)
        {
            new RegistryAccessor().ClearServerUri();
            var adapter = new Adapter();
            // The field is set before SubscribeToEvents is invoked, so the subscriptions are made
            // on the test's engine.
            typeof(Adapter).GetField("_gnssEngine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(adapter, engine);
            typeof(Adapter).GetMethod("SubscribeToEvents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(adapter, null);
            return adapter;
        }

        private static GNSSEngine EngineOf(Adapter adapter)
        {
            return (GNSSEngine)typeof(Adapter).GetField("_gnssEngine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(adapter);
        }

        private static void ReportConnected(Peer peer, GNSSEngine engine)
        {
            // Waits for the engine's connect request, answers with a Connected packet of receiver
            // details and six capability flags, then blocks until the engine reports IsConnected.
            peer.Expect(GNSSPacketID.ConnectRequest);
            peer.Send(GNSSPacketID.Connected, Wire.Bytes("R2", "5012345", "5.10", "", true, false, true, false, true, false));
            Wire.Until(() => engine.IsConnected);
        }

        [Fact]
        public void GetDevicesListsPairedDevicesWithTwelveDigitAddresses()
        {
            string devices = Path.GetTempFileName();
            File.WriteAllLines(devices, new[] { "R2 Receiver 1A2B3C4D5E", "Catalyst DA2 00A0C9123456" });
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES_FILE", devices);

            // The task result is a list of dictionaries; each device is flattened to name=value.
            var list = ((System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)new Adapter().getDevices(null).Result)
                .Select(device => device["name"] + "=" + device["value"]);

            // Addresses come back as twelve upper-case hex digits padded with zeros on the left:
            // 1A2B3C4D5E becomes 001A2B3C4D5E.
            Assert.Equal(new[] { "R2 Receiver=001A2B3C4D5E", "Catalyst DA2=00A0C9123456" }, list);
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES_FILE", null);
            File.Delete(devices);
        }

        [Fact]
        public void GnssConnectWithThePlaceholderCredentialsFails()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // The registered listener accepts connections but never replies to any packet.
            new RegistryAccessor().SaveServerUri(new Uri("tcp://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/"));

            Assert.Equal("GPS connection failed.", new Adapter().gnssConnect(Input("001A2B3C4D5E")).Result);
            Assert.EndsWith("] Connecting to 001A2B3C4D5E", File.ReadAllLines(LogFile).Last());
            server.Stop();
        }

        [Fact]
        public void GnssConnectConnectsTheReceiverAtItsBluetoothAddress()
        {
            using (var peer = new Peer())
            {
                Adapter adapter = AdapterOver(peer.Engine());

                Assert.Equal("GPS connected.", adapter.gnssConnect(Input("001A2B3C4D5E")).Result);
                int index = 0;
                // The connect request's data begins with the receiver location as a string: the
                // address in lower case under the bth scheme.
                Assert.Equal("bth://001a2b3c4d5e/", PacketFramer.GetString(peer.Expect(GNSSPacketID.ConnectRequest), ref index));
                adapter.Dispose();
            }
        }

        [Fact]
        public void PositionFixesGoToTheCallbackInDegreesAndToTheLog()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Engine();
                Adapter adapter = AdapterOver(engine);
                var fix = new TaskCompletionSource<object>();
                adapter.gnssConnect(Input("001A2B3C4D5E", update => { fix.TrySetResult(update); return Task.FromResult<object>(null); })).Wait();
                ReportConnected(peer, engine);

                // The fix starts with week 2345, time 1000 ms and UTC offset 18; the later values
                // 0.5 and -1.0 are latitude and longitude in radians, as the degree checks below
                // show.
                peer.Send(GNSSPacketID.PositionSolutionReceived, Wire.Bytes((ushort)2345, 1000u, (ushort)18, (byte)2, (ushort)(1 | 8 | 16 | 64 | 128),
                    0.5, -1.0, 100.0, true, 1.5, 2.5, 0.02, 0.03, (byte)4, (byte)4, (byte)3, (byte)3, (byte)3, (byte)0,
                    (byte)2, (byte)5, (byte)1, (byte)12, (byte)3));

                object data = fix.Result();
                Func<string, object> field = name => data.GetType().GetProperty(name).GetValue(data);
                Assert.Equal(new object[] { "RTK", "Internet", "Carrier", 100.0, 1.5, 2, 0.02, 0.03 },
                    new[] { "ENGINE", "SOURCE", "SOLUTION", "ALT", "randomLockRate", "randomDegreesData", "CEAH", "CEAV" }.Select(field));
                // 0.5 rad × 180/π = 28.64788976°, and -1.0 rad gives -57.29577951°, compared to
                // eight decimal places.
                Assert.Equal(28.64788976, (double)field("LAT"), 8);
                Assert.Equal(-57.29577951, (double)field("LON"), 8);
                // Polled until the last log line shows the fix, rather than read once.
                Wire.Until(() => File.ReadAllLines(LogFile).Last().Contains("Received position: [LAT] 28.6478"));
                adapter.Dispose();
            }
        }

        [Fact]
        public void GnssDisconnectReleasesTheEngineAndTheConfigurationIsRestoredOnTheNextConnect()
        {
            var twoHz = new ReceiverConfiguration { ReceiverSettings = new ReceiverSettings { PositionFrequency = PositionFrequencyType.TwoHz } };
            Adapter adapter;
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Engine();
                adapter = AdapterOver(engine);
                adapter.gnssConnect(Input("001A2B3C4D5E")).Wait();
                ReportConnected(peer, engine);
                // The peer reports a change to TwoHz, and the wait makes sure the engine has
                // stored it before the disconnect.
                peer.Send(GNSSPacketID.ConfigurationChanging, Wire.Payload(PacketConverter.ToPacket(twoHz)));
                peer.Send(GNSSPacketID.ConfigurationChanged);
                Wire.Until(() => twoHz.Equals(engine.Configuration));

                Assert.Equal("GPS disconnected.", adapter.gnssDisconnect(null).Result);
                peer.Expect(GNSSPacketID.DisconnectRequest);
                Assert.EndsWith("] Disconnecting...", File.ReadAllLines(LogFile).Last());
                peer.Send(GNSSPacketID.Disconnected, new byte[] { 1 });
                // Once the receiver reports Disconnected, the adapter clears its engine field.
                Wire.Until(() => EngineOf(adapter) == null);
            }

            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Engine();
                typeof(Adapter).GetField("_gnssEngine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(adapter, engine);
                adapter.gnssConnect(Input("001A2B3C4D5E")).Wait();

                peer.Expect(GNSSPacketID.ConnectRequest);
                // The second engine gets the remembered TwoHz configuration right after its
                // connect request.
                Assert.Equal(twoHz, PacketConverter.ToReceiverConfiguration(peer.Expect(GNSSPacketID.ConfigurationChangeRequest)));

                // An engine that a connect puts in place (under the adapter's lock, as CreateGNSSEngine does)
                // before the last one's queued cleanup has run is kept.
                var next = new GNSSEngine();
                FieldInfo engineField = typeof(Adapter).GetField("_gnssEngine", BindingFlags.NonPublic | BindingFlags.Instance);
                // Both steps happen while the test holds _engineAccess; the sleep afterwards gives
                // the work queued by OnDisconnected time to run before the check.
                lock (typeof(Adapter).GetField("_engineAccess", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(adapter))
                {
                    typeof(Adapter).GetMethod("OnDisconnected", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(adapter, new object[] { new ReceiverDisconnect(DisconnectedReason.Normal) });
                    engineField.SetValue(adapter, next);
                }
                System.Threading.Thread.Sleep(500);
                Assert.Same(next, EngineOf(adapter));
                next.Dispose();
                // The peer's engine is put back, so adapter.Dispose works on it rather than on
                // next, which is already disposed.
                engineField.SetValue(adapter, engine);
                adapter.Dispose();
            }
        }

        [Fact]
        public void WriteToLogAppendsOneTimeStampedLine()
        {
            // Counts the existing lines first, since other tests append to the same file.
            int before = File.Exists(LogFile) ? File.ReadAllLines(LogFile).Length : 0;

            new Adapter().writeToLog("a line of the test");

            string[] lines = File.ReadAllLines(LogFile);
            Assert.Equal(before + 1, lines.Length);
            // Expects "[ ", two or more space-separated stamp parts, " ] ", then the text.
            Assert.Matches(@"^\[ \S+ \S+.* \] a line of the test$", lines.Last());
        }
    }
}
