/*
 * Checks the wire format in both directions: PacketFramer reading frames one byte at a time,
 * PacketConverter decoding payloads built with Wire.Bytes, and configurations written and then
 * read back. Each payload lists its fields in the order the converter reads them, so changing that
 * order breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.GNSSDirect.Internal;
using Xunit;

namespace Brimeto.GNSSDirect.Tests
{
    public class WireFormatTests
    {
        [Fact]
        public void FramerSkipsNoiseAndBrokenFramesAndReadsJoinedFramesInOrder()
        {
            byte[] broken = PacketFramer.CreatePacket(7, new byte[] { 9 });
            // Changing the last byte ruins this frame, so the framer must drop it and still find
            // the frame after it. The leading 0x55 and 0x03 are noise before any frame.
            broken[broken.Length - 1] = 0x04;
            byte[] stream = new byte[] { 0x55, 0x03 }
                .Concat(PacketFramer.CreatePacket((ushort)SystemPacketID.Ping, null))
                .Concat(broken)
                .Concat(PacketFramer.CreatePacket((ushort)GNSSPacketID.Disconnected, new byte[] { 0x02, 0x03, 0x01 }))
                .ToArray();
            var framer = new PacketFramer();
            var frames = new List<string>();

            foreach (byte value in stream)
            {
                byte[] data = null;
                // ReadPacket returns true only when a frame is complete. Ping gives "1:" because
                // its data comes back as an empty array, since BitConverter.ToString would throw
                // on null.
                if (framer.ReadPacket(value, ref data))
                {
                    frames.Add(framer.PacketID + ":" + BitConverter.ToString(data));
                }
            }

            Assert.Equal(new[] { "1:", "6002:02-03-01" }, frames);
        }

        [Fact]
        public void PositionSolutionReadsOnlyFlaggedBlocksWithDopBeforeCea()
        {
            // Flags 2|4|16|32 (54) select four blocks, read in order. 1.0 and 2.0 go to
            // Velocity2D, 3.0 to 5.0 fill a block not checked here, 6.0 to 9.0 go to DOPInfo and
            // 10.0 and 11.0 to CEA, so DOP must come before CEA. Blocks whose flag is clear stay
            // null.
            PositionSolution solution = PacketConverter.ToPositionSolution(Wire.Bytes((ushort)2345, 1000u, (ushort)18, (byte)1, (ushort)(2 | 4 | 16 | 32),
                1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0, 9.0, 10.0, 11.0));

            Assert.Null(solution.Position);
            Assert.Null(solution.Heading);
            Assert.Null(solution.Augmentation);
            Assert.Null(solution.Satellites);
            Assert.Equal(new[] { 1.0, 2.0 }, new[] { solution.Velocity2D.Horizontal, solution.Velocity2D.Vertical });
            Assert.Equal(new[] { 6.0, 7.0, 8.0, 9.0 }, new[] { solution.DOPInfo.PDOP, solution.DOPInfo.HDOP, solution.DOPInfo.VDOP, solution.DOPInfo.TDOP });
            Assert.Equal(new[] { 10.0, 11.0 }, new[] { solution.CEA.Horizontal, solution.CEA.Vertical });
        }

        [Fact]
        public void UnknownWireValuesFallBack()
        {
            // Flag 64 alone selects the augmentation block. All six of its bytes lie outside their
            // enums, so each must fall back to Unknown, or to None for the RTX type.
            Augmentation augmentation = PacketConverter.ToPositionSolution(Wire.Bytes((ushort)1, 0u, (ushort)0, (byte)0, (ushort)64,
                (byte)9, (byte)5, (byte)4, (byte)8, (byte)0x83, (byte)20)).Augmentation;

            Assert.Equal(new object[] { Augmentation.SolutionType.Unknown, Augmentation.EngineType.Unknown, Augmentation.SourceType.Unknown,
                Augmentation.OccupationType.Unknown, Augmentation.FrequencyType.Unknown, Augmentation.RTXType.None },
                new object[] { augmentation.Solution, augmentation.Engine, augmentation.Source, augmentation.Occupation, augmentation.Frequency, augmentation.RTXPositionType });
            // An unrecognised authorization byte, 7 here, reads as NotAuthorised rather than as an
            // Unknown value.
            Assert.Equal(AuthorizationResponse.ResponseType.NotAuthorised, PacketConverter.ToAuthorizationResponse(new byte[] { 7 }).Response);
            Assert.Equal(DisconnectedReason.Unknown, PacketConverter.ToReceiverDisconnect(new byte[] { 99 }).Reason);
            Assert.Equal(ConnectFailedReason.Unknown, PacketConverter.ToReceiverConnectFailed(new byte[] { 99 }).Reason);
            Assert.Equal(ReceiverOperationType.None, PacketConverter.ToOperationOccurred(new byte[] { 9, 1 }).Operation.Type);
            Assert.Equal(InternetConnectionError.Unknown, PacketConverter.ToInternetStatus(Wire.Bytes((byte)9, true, (byte)99, 0L, 0L)).ConnectionError);
            // Out-of-range bytes in the OmniSTAR payload must come back as Off and None.
            RTCStatusOmniSTAR omniSTAR = PacketConverter.ToOmniSTARStatus(Wire.Bytes((byte)1, (byte)9, (byte)0, 0u, (ushort)0, 0.0));
            Assert.Equal(new object[] { OmniSTARServiceType.Off, OmniSTARStatusType.None }, new object[] { omniSTAR.Service, omniSTAR.Status });
        }

        [Fact]
        public void ConfigurationWrittenIsReadBack()
        {
            // Many settings are filled in, including a non-ASCII password, to check that strings
            // and nested settings survive the trip.
            var ntrip = new ReceiverConfiguration
            {
                ReceiverSettings = new ReceiverSettings { PositionFrequency = PositionFrequencyType.FiveHz },
                RealtimeSettings = new RealtimeSettings
                {
                    RTCSettings = new RTCSettings { Source = RTCSourceType.OmniSTAR_and_Internet, BackupSource = RTCBackupSourceType.SBAS },
                    InternetSettings = new RTCSettingsInternet(SourceBaseType.VRS, new Uri("http://caster.example:2101/"), new SettingsNTRIP("MOUNT1", "user", "pässwörd")),
                    OmniSTARSettings = new RTCSettingsOmniSTAR { Service = OmniSTARServiceType.RTX, Satellite = OmniSTARSatelliteType.Custom, FrequencyHz = 1545000000, DataRate = 2400 },
                    SBASSettings = new RTCSettingsSBAS { AllowTestMode = true },
                    ITRFEpochSettings = new RTCSettingsITRFEpoch { FrameFlag = FrameFlagType.ITRFFixedEpoch, Epoch = 2024, TectonicPlate = TectonicPlateType.Auto, ApplyFlag = ApplyFlagType.RTX }
                }
            };
            // An RTX server with no NTRIP settings, so a null inner object must also round-trip.
            var rtx = new ReceiverConfiguration
            {
                RealtimeSettings = new RealtimeSettings { InternetSettings = new RTCSettingsInternet(InternetServerType.RTX, SourceBaseType.Auto, null) }
            };

            // Default Internet settings, with no server at all.
            var noServer = new ReceiverConfiguration { RealtimeSettings = new RealtimeSettings { InternetSettings = new RTCSettingsInternet() } };

            foreach (ReceiverConfiguration configuration in new[] { ntrip, rtx, noServer })
            {
                // ToPacket frames the configuration, Wire.Payload strips the frame, and the result
                // must equal the original under the settings classes' own Equals.
                Assert.Equal(configuration, PacketConverter.ToReceiverConfiguration(Wire.Payload(PacketConverter.ToPacket(configuration))));
            }
            // Equals against null or against another type must return false instead of throwing.
            Assert.False(ntrip.Equals(null));
            Assert.False(ntrip.ReceiverSettings.Equals((object)"FiveHz"));
            Assert.False(ntrip.RealtimeSettings.Equals(null));
        }
    }
}
