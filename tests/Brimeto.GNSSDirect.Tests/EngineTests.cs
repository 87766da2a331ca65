/*
 * Drives a GNSSEngine against a test Peer that plays the server. The tests check which packets the
 * engine sends, which events and property values each received packet produces, and how a session
 * ends. Events are raised on other threads, so each test captures them in a TaskCompletionSource
 * or a counter and waits with Result or Wire.Until. The last two tests cover WorkQueue start, stop
 * and item transfer, and a user permission request answered through the registry and a named POSIX
 * semaphore opened with libc.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.GNSSDirect.Internal;
using Microsoft.Win32;
using Xunit;

namespace Brimeto.GNSSDirect.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// A new object on every call, so the tests compare configurations with Assert.Equal rather
        /// than by reference.
        /// </summary>
        private static ReceiverConfiguration TwoHz()
        {
            return new ReceiverConfiguration { ReceiverSettings = new ReceiverSettings { PositionFrequency = PositionFrequencyType.TwoHz } };
        }

        [Fact]
        public void RefusedAuthorizationRaisesNotAuthorizedAndConnectFailed()
        {
            // Peer.NotAuthorised makes the peer refuse authorization, so the engine must never
            // send a connect request.
            using (var peer = new Peer(Peer.NotAuthorised))
            {
                GNSSEngine engine = peer.Engine();
                var error = new TaskCompletionSource<ServerErrorType>();
                var failed = new TaskCompletionSource<ConnectFailedReason>();
                engine.ServerErrorOccurred += e => error.TrySetResult(e.ErrorType);
                engine.ConnectFailed += f => failed.TrySetResult(f.Reason);

                engine.Connect(Peer.Receiver);

                Assert.Equal(ServerErrorType.NotAuthorized, error.Result());
                Assert.Equal(ConnectFailedReason.ServerError, failed.Result());
                // After the refusal the engine closes its connection, and no ConnectRequest
                // follows within 200 ms.
                Assert.True(peer.Ended.Wait(5000));
                Assert.False(peer.Receives(GNSSPacketID.ConnectRequest, 200));
                engine.Dispose();
            }
        }

        [Fact]
        public void ConfigurationSetBeforeAuthorizationIsSentBeforeTheConnectRequest()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Engine();
                // Set before Connect, so the change is held until the session is authorized and
                // then goes out ahead of the connect request.
                engine.Configuration = TwoHz();

                engine.Connect(Peer.Receiver);

                byte[] configuration = peer.Expect(GNSSPacketID.ConfigurationChangeRequest);
                Assert.Equal(TwoHz(), PacketConverter.ToReceiverConfiguration(configuration));
                int index = 0;
                // The connect request carries the receiver location as a length-prefixed UTF-8
                // string.
                Assert.Equal(Peer.Receiver.ToString(), PacketFramer.GetString(peer.Expect(GNSSPacketID.ConnectRequest), ref index));
                engine.Dispose();
            }
        }

        [Fact]
        public void ReceiverSessionPacketsBecomeEventsAndState()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connecting();
                var connected = new TaskCompletionSource<ReceiverDetails>();
                var disconnects = new TaskCompletionSource<DisconnectedReason>();
                int disconnectCount = 0;
                engine.Connected += d => connected.TrySetResult(d);
                engine.Disconnected += d => { disconnectCount++; disconnects.TrySetResult(d.Reason); };

                // Connected data: device id, serial, product version, alpha/beta version text,
                // then six capability bools in the order checked below.
                peer.Send(GNSSPacketID.Connected, Wire.Bytes("R2", "5012345", "5.10", "6.01 13/02/2020", true, false, true, false, true, false));
                ReceiverDetails details = connected.Result();
                Assert.True(engine.IsConnected);
                Assert.Same(details, engine.Details);
                Assert.Equal("R2", details.Info.DeviceID);
                Assert.Equal("5012345", details.Info.SerialID);
                Assert.Equal(5.10, details.Info.ProductVersion.Value);
                Assert.True(details.Info.AlphaBetaFirmware);
                // From "6.01 13/02/2020" the engine reports alpha/beta firmware and reads the date
                // day first, giving 13 February 2020.
                Assert.Equal(new DateTime(2020, 2, 13), details.Info.AlphaBetaVersion.Date);
                Assert.Equal(new[] { true, false, true, false, true, false }, new[]
                {
                    details.Capabilities.PowerLevelCapable, details.Capabilities.HasInternalAntenna,
                    details.Capabilities.HasExternalAntenna, details.Capabilities.MultiHzPositionsCapable,
                    details.Capabilities.RTXCapable, details.Capabilities.RTXSatelliteCapable
                });

                // Reason byte 4 gives ReceiverPowerDown, after which the engine drops IsConnected
                // and closes its connection.
                peer.Send(GNSSPacketID.Disconnected, new byte[] { 4 });
                Assert.Equal(DisconnectedReason.ReceiverPowerDown, disconnects.Result());
                Assert.False(engine.IsConnected);
                Assert.True(peer.Ended.Wait(5000));

                engine.Dispose();
                // Dispose after a disconnect that was already reported must not raise Disconnected
                // a second time.
                Assert.Equal(1, disconnectCount);
            }
        }

        [Fact]
        public void ConnectFailedPacketRaisesConnectFailedAndClosesTheConnection()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connecting();
                var failed = new TaskCompletionSource<ConnectFailedReason>();
                engine.ConnectFailed += f => failed.TrySetResult(f.Reason);

                // In ConnectFailed data, reason byte 4 gives BadUri.
                peer.Send(GNSSPacketID.ConnectFailed, new byte[] { 4 });

                Assert.Equal(ConnectFailedReason.BadUri, failed.Result());
                Assert.True(peer.Ended.Wait(5000));
                engine.Dispose();
            }
        }

        [Fact]
        public void StatusPacketsFillPropertiesAndRaiseEvents()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connected();
                int raised = 0;
                engine.HardwareStatusReceived += s => raised++;
                engine.WeekTimeReceived += s => raised++;
                engine.TrackingStateReceived += s => raised++;
                engine.PositionSolutionReceived += s => raised++;
                engine.RTCStatusReceived += s => raised++;
                engine.InternetStatusReceived += s => raised++;
                engine.SBASStatusReceived += s => raised++;
                engine.OmniSTARStatusReceived += s => raised++;
                engine.ITRFEpochStatusReceived += s => raised++;
                engine.RTXSubscriptionStatusReceived += s => raised++;
                // One satellite record, used by both the tracking and the SBAS packets: PRN 12,
                // system 3, a band count of 2, each band as its type byte, SNR and two tracking
                // flags, then elevation, azimuth and four status flags.
                byte[] satellite = Wire.Bytes((byte)12, (byte)3, 2, (byte)1, 41.5, true, false, (byte)7, 38.25, false, true,
                    45.0, 120.0, true, false, true, false);

                peer.Send(GNSSPacketID.HardwareStatusReceived, Wire.Bytes(true, 80.0, 20.0, 5.0, true, false));
                peer.Send(GNSSPacketID.WeekTimeReceived, Wire.Bytes((ushort)2345, 123456789u, (ushort)18));
                // A leading count of 1 comes before the single satellite record.
                peer.Send(GNSSPacketID.TrackingStateReceived, new byte[] { 1 }.Concat(satellite).ToArray());
                peer.Send(GNSSPacketID.PositionSolutionReceived, Wire.Bytes((ushort)2345, 1000u, (ushort)18, (byte)0, (ushort)0));
                peer.Send(GNSSPacketID.RTCStatusReceived, Wire.Bytes(7));
                peer.Send(GNSSPacketID.InternetStatusReceived, Wire.Bytes((byte)2, true, (byte)6, 4096L, 60L));
                peer.Send(GNSSPacketID.SBASStatusReceived, new byte[] { 1 }.Concat(satellite).ToArray());
                peer.Send(GNSSPacketID.OmniSTARStatusReceived, Wire.Bytes((byte)8, (byte)3, (byte)42, 1545000000u, (ushort)2400, 12.5));
                peer.Send(GNSSPacketID.ITRFEpochStatusReceived, Wire.Bytes(2L, 2024L, 9L, 0.1, 0.2, 0.3));
                peer.Send(GNSSPacketID.RTXSubscriptionStatusReceived, Wire.Bytes((byte)1, (byte)3, 1000L, 2000L));
                // Each of the ten packets raises one counted event, so a count of ten means all
                // were handled before the properties are read.
                Wire.Until(() => raised == 10);

                HardwareStatus hardware = engine.HardwareStatus;
                Assert.Equal(new object[] { true, 80.0, 20.0, 5.0, true, false }, new object[]
                    { hardware.IsCharging, hardware.PowerPercent, hardware.BatteryLowPercent, hardware.BatteryDeadPercent, hardware.AntennaConnected, hardware.ExternalAntenna });
                // Week and offset go out as UInt16 and the time as UInt32; the boxed expected
                // values show they come back as int, long and int.
                Assert.Equal(new object[] { 2345, 123456789L, 18 }, new object[] { engine.WeekTime.Week, engine.WeekTime.TimeOfWeekMS, engine.WeekTime.UTCOffsetSecs });
                SatelliteDetails tracked = engine.TrackingState.Single();
                // System byte 3 gives GLONASS, and the four trailing flags map to tracked,
                // disabled, unhealthy and used, in that order.
                Assert.Equal(new object[] { (byte)12, GNSSType.GLONASS, 45.0, 120.0, true, false, true, false }, new object[]
                    { tracked.ID.PRN, tracked.ID.System, tracked.Elevation, tracked.Azimuth, tracked.IsTracked, tracked.IsDisabled, tracked.IsUnhealthy, tracked.IsUsed });
                // GetFromHashCode rebuilds an equal SVID from the hash code, so the hash carries
                // both PRN and system.
                Assert.Equal(tracked.ID, SVID.GetFromHashCode(tracked.ID.GetHashCode()));
                Assert.Equal(new object[] { 41.5, true, false }, new object[] { tracked.Bands[SVBandType.L1].SNR, tracked.Bands[SVBandType.L1].IsTracking, tracked.Bands[SVBandType.L1].IsTrackingAtBase });
                Assert.Equal(38.25, tracked.Bands[SVBandType.E1].SNR);
                Assert.Equal(1000, engine.PositionSolution.WeekTime.TimeOfWeekMS);
                Assert.Equal(7, engine.RTCStatus.RTCAge);
                RTCStatusInternet internet = engine.InternetStatus;
                // Server type byte 2 gives NTRIP and error byte 6 gives ConnectionDropped; the
                // next line shows the copy constructor keeps the error.
                Assert.Equal(new object[] { InternetServerType.NTRIP, true, InternetConnectionError.ConnectionDropped, 4096L, 60L }, new object[]
                    { internet.ServerType, internet.IsConnected, internet.ConnectionError, internet.BytesReceived, internet.TimeConnected });
                Assert.Equal(InternetConnectionError.ConnectionDropped, new RTCStatusInternet(internet).ConnectionError);
                Assert.Equal(12, engine.SBASStatus.Satellites.Single().ID.PRN);
                RTCStatusOmniSTAR omniSTAR = engine.OmniSTARStatus;
                // Service byte 8 gives RTX and status byte 3 gives Acquired; the frequency is sent
                // as UInt32 and read back as a long.
                Assert.Equal(new object[] { OmniSTARServiceType.RTX, OmniSTARStatusType.Acquired, (byte)42, 1545000000L, 2400, 12.5 }, new object[]
                    { omniSTAR.Service, omniSTAR.Status, omniSTAR.SVID, omniSTAR.FrequencyHz, omniSTAR.DataRate, omniSTAR.SNR });
                RTCStatusITRFEpoch epoch = engine.ITRFEpochStatus;
                Assert.Equal(new object[] { 2L, 2024L, 9L, 0.1, 0.2, 0.3 }, new object[]
                    { epoch.FrameFlag, epoch.Epoch, epoch.TectonicPlate, epoch.VelocityX, epoch.VelocityY, epoch.VelocityZ });
                RTCStatusRTXSubscription subscription = engine.RTXSubscriptionStatus.Subscriptions.Single();
                // Subscription dates are the sent Int64 values taken as DateTime ticks: 1000 gives
                // new DateTime(1000).
                Assert.Equal(new object[] { RTXSubscriptionType.RangePoint, new DateTime(1000), new DateTime(2000) }, new object[]
                    { subscription.Type, subscription.StartDate, subscription.EndDate });
                engine.Dispose();
            }
        }

        [Fact]
        public void ConfigurationChangesAreRequestedAckedAppliedAndDenied()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connected();
                var changing = new TaskCompletionSource<ReceiverConfigurationChanging>();
                var changed = new TaskCompletionSource<ReceiverConfigurationChanged>();
                var denied = new TaskCompletionSource<ReceiverConfigurationDenied>();
                engine.ConfigurationChanging += c => changing.TrySetResult(c);
                engine.ConfigurationChanged += c => changed.TrySetResult(c);
                engine.ConfigurationChangeDenied += c => denied.TrySetResult(c);

                engine.Configuration = TwoHz();
                // The request data is sent back as the ConfigurationChanging data, so the
                // attempted change reported is the receiver settings section.
                byte[] request = peer.Expect(GNSSPacketID.ConfigurationChangeRequest);
                peer.Send(GNSSPacketID.ConfigurationChanging, request);
                Assert.Equal(ReceiverConfigurationChangeset.ReceiverSettings, changing.Result().AttemptedChanges);
                // The engine acknowledges ConfigurationChanging while connected, and only
                // ConfigurationChanged makes TwoHz current.
                peer.Expect(GNSSPacketID.ConfigurationChangingReceivedAck);
                peer.Send(GNSSPacketID.ConfigurationChanged);
                Assert.Equal(TwoHz(), changed.Result().Current);
                Assert.Equal(TwoHz(), engine.Configuration);

                var tenHz = new ReceiverConfiguration { ReceiverSettings = new ReceiverSettings { PositionFrequency = PositionFrequencyType.TenHz } };
                engine.Configuration = tenHz;
                // The denial reports the same tenHz object that was set, and Configuration stays
                // at the last applied TwoHz.
                peer.Send(GNSSPacketID.ConfigurationChangeDenied);
                Assert.Same(tenHz, denied.Result().Attempted);
                Assert.Equal(TwoHz(), engine.Configuration);
                engine.Dispose();
            }
        }

        [Fact]
        public void ChangingIsAckedOnlyWhenConnectedAndDenialOnlyReportsAStoredRequest()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connecting();
                var changing = new TaskCompletionSource<ReceiverConfigurationChanging>();
                bool denied = false;
                engine.ConfigurationChanging += c => changing.TrySetResult(c);
                engine.ConfigurationChangeDenied += c => denied = true;

                // Sent while the session is still connecting, with no change requested by this
                // engine.
                peer.Send(GNSSPacketID.ConfigurationChanging, Wire.Payload(PacketConverter.ToPacket(TwoHz())));
                changing.Result();
                peer.Send(GNSSPacketID.ConfigurationChangeDenied);

                // No acknowledgement arrives within 500 ms, and the denial, with no stored request
                // to report, raises nothing.
                Assert.False(peer.Receives(GNSSPacketID.ConfigurationChangingReceivedAck, 500));
                Assert.False(denied);
                engine.Dispose();
            }
        }

        [Fact]
        public void OperationsAreRequestedAndTheirNotificationsRaised()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connected();
                var occurring = new TaskCompletionSource<ReceiverOperationOccurring>();
                var occurred = new TaskCompletionSource<ReceiverOperationOccurred>();
                var denied = new TaskCompletionSource<ReceiverOperationDenied>();
                engine.OperationOccurring += o => occurring.TrySetResult(o);
                engine.OperationOccurred += o => occurred.TrySetResult(o);
                engine.OperationRequestDenied += o => denied.TrySetResult(o);

                engine.Reset();
                peer.Expect(GNSSPacketID.ResetRequest);
                engine.PowerDown();
                peer.Expect(GNSSPacketID.PowerDownRequest);
                // The option key goes out as a length-prefixed UTF-8 string, read back with
                // PacketFramer.GetString.
                engine.InstallOption("OPTION-KEY");
                int index = 0;
                Assert.Equal("OPTION-KEY", PacketFramer.GetString(peer.Expect(GNSSPacketID.InstallOptionRequest), ref index));

                // OperationOccurring data is the operation type then the originator flag: 2 gives
                // Reset and 1 marks this client as originator; the engine then sends an
                // acknowledgement.
                peer.Send(GNSSPacketID.OperationOccurring, new byte[] { 2, 1 });
                Assert.Equal(ReceiverOperationType.Reset, occurring.Result().Operation.Type);
                Assert.True(occurring.Result().IsOriginator);
                peer.Expect(GNSSPacketID.OperationOccurringAck);
                // Type 1 gives InstallOption, and flag 0 means this client is not the originator.
                peer.Send(GNSSPacketID.OperationOccurred, new byte[] { 1, 0 });
                Assert.Equal(ReceiverOperationType.InstallOption, occurred.Result().Operation.Type);
                Assert.False(occurred.Result().IsOriginator);
                peer.Send(GNSSPacketID.OperationRequestDenied);
                Assert.NotNull(denied.Result());
                engine.Dispose();
            }
        }

        [Fact]
        public void DisconnectAsksTheReceiverAndDisposeEndsTheSession()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connected();
                var disconnected = new TaskCompletionSource<DisconnectedReason>();
                engine.Disconnected += d => disconnected.TrySetResult(d.Reason);

                engine.Disconnect();
                peer.Expect(GNSSPacketID.DisconnectRequest);
                // Dispose follows the request without waiting for a reply; the test then expects a
                // Normal disconnect and the peer's connection to end.
                engine.Dispose();

                Assert.Equal(DisconnectedReason.Normal, disconnected.Result());
                Assert.True(peer.Ended.Wait(5000));
            }
        }

        [Fact]
        public void ServerPingIsAnsweredAndAnEndOfConnectionIsATimeout()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connected();
                var error = new TaskCompletionSource<ServerErrorType>();
                engine.ServerErrorOccurred += e => error.TrySetResult(e.ErrorType);

                // A server Ping is answered with PingResponse; closing the peer afterwards makes
                // the engine report a Timeout server error.
                peer.Send(SystemPacketID.Ping);
                peer.Expect(SystemPacketID.PingResponse);
                peer.Dispose();

                Assert.Equal(ServerErrorType.Timeout, error.Result());
                engine.Dispose();
            }
        }

        [Fact]
        public void AnIdleServerIsPingedAndTimesOutUnanswered()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connected();
                var error = new TaskCompletionSource<ServerErrorType>();
                engine.ServerErrorOccurred += e => error.TrySetResult(e.ErrorType);

                // With the peer silent, the engine sends a Ping within 15 s and, with no answer,
                // reports Timeout and closes the connection.
                Assert.True(peer.Receives(SystemPacketID.Ping, 15000));
                Assert.Equal(ServerErrorType.Timeout, error.Result(15000));
                Assert.True(peer.Ended.Wait(5000));
                engine.Dispose();
            }
        }

        [Fact]
        public void TheWorkQueueStopsRightAfterStartAndTakesItemsWhileItsWorkerEnqueues()
        {
            var queue = new WorkQueue();
            // Stop right after Start must still leave the queue stopped once its worker has had
            // 200 ms.
            queue.Start();
            queue.Stop();
            Thread.Sleep(200);
            Assert.False(queue.IsStarted);

            var other = new WorkQueue();
            var taken = new ManualResetEventSlim();
            other.Enqueue(() => taken.Set());
            var running = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            queue.Start();
            // The first item blocks until released and then enqueues another, so TakeItemsFrom
            // runs while the worker is busy and again while it adds an item.
            queue.Enqueue(() => { running.Set(); release.Wait(); queue.Enqueue(() => { }); });
            Assert.True(running.Wait(5000));
            Task taking = Task.Run(() => queue.TakeItemsFrom(other));
            Thread.Sleep(200);
            release.Set();

            Assert.True(taking.Wait(5000));
            // taken shows that the item moved from other, which was never started, was run by this
            // queue.
            Assert.True(taken.Wait(5000));
            queue.Dispose();
        }

        /// <summary>
        /// libc's sem_open; flags 0 only opens an existing semaphore and returns a null pointer
        /// when none exists.
        /// </summary>
        [DllImport("libc", EntryPoint = "sem_open")]
        private static extern IntPtr OpenSemaphore(string name, int flags);

        /// <summary>
        /// libc's sem_trywait takes one count without blocking and returns 0 on success.
        /// </summary>
        [DllImport("libc", EntryPoint = "sem_trywait")]
        private static extern int TryWaitSemaphore(IntPtr semaphore);

        [Fact]
        public void UserPermissionRequestIsAnsweredThroughTheRegistryAndTheNamedEvent()
        {
            using (var peer = new Peer())
            {
                GNSSEngine engine = peer.Connected();
                const string name = "/B7B52551-EC9B-4627-8FF0-53809C1F0190";
                IntPtr earlier = OpenSemaphore(name, 0);
                // Drains any count left from earlier runs, so only the signal for this request can
                // satisfy the wait below.
                while (earlier != IntPtr.Zero && TryWaitSemaphore(earlier) == 0)
                {
                }
                Guid request = Guid.NewGuid();

                peer.Send(GNSSPacketID.UserPermissionRequest, request.ToByteArray());

                // Waits until the semaphore exists and one count can be taken, that is, until it
                // has been posted.
                Wire.Until(() => OpenSemaphore(name, 0) != IntPtr.Zero && TryWaitSemaphore(OpenSemaphore(name, 0)) == 0);
                // The command line stored under the current user's key names the request: permresp
                // followed by the request Guid.
                Assert.Equal("permresp " + request, Registry.CurrentUser.OpenSubKey(@"Software\Brimeto\GNSSStatus").GetValue("CmdLine"));
                engine.Dispose();
            }
        }
    }
}
