/*
 * Converts between the typed request, settings and status objects used by the rest of the library
 * and the byte payloads exchanged with the receiver. Outbound, the ToPacket overloads write fields
 * into a MemoryStream through PacketFramer.Write, and the bytes go with a 16-bit id to
 * PacketFramer.CreatePacket. Inbound, each parser walks a byte array with an index passed by ref,
 * and every helper advances it, so the order of the reads is the wire layout. Raw bytes are mapped
 * through private Wire enums onto the public ones. Unknown values are logged as warnings and
 * replaced by a fallback, while exceptions raised during a read are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

namespace Brimeto.GNSSDirect.Internal
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so each conversion depends only on its
    /// arguments. Where a type is both written and read here, as with realtime settings and their
    /// sections, the writer and the reader must list fields in the same order, or every later field
    /// is misread.
    /// </summary>
    class PacketConverter
    {
        #region Public Static Methods - Convert to Packet

        /// <summary>
        /// Passes null data for packets that carry only an id.
        /// </summary>
        public static byte[] ToPacket(SystemPacketID id)
        {
            return ToPacket((ushort)id, null);
        }

        /// <summary>
        /// Takes a payload the caller has already laid out; this class adds nothing to it. It takes
        /// the same path as the id-only overload, but passes data on to CreatePacket instead of
        /// null.
        /// </summary>
        public static byte[] ToPacket(SystemPacketID id, byte[] data)
        {
            return ToPacket((ushort)id, data);
        }

        /// <summary>
        /// GNSS ids use the same ushort cast as system ids. A system id and a GNSS id with the same
        /// number therefore produce the same 16-bit id on the wire.
        /// </summary>
        public static byte[] ToPacket(GNSSPacketID id, byte[] data)
        {
            return ToPacket((ushort)id, data);
        }

        public static byte[] ToPacket(GNSSPacketID id)
        {
            // For GNSS requests with no body. Null is passed rather than an empty array, so
            // CreatePacket decides how a missing payload is framed.
            return ToPacket((ushort)id, null);
        }

        /// <summary>
        /// Builds the authorization payload from the three AuthorizationInfo fields and wraps it as
        /// RequestAuthorization. CheckArgument runs before the try block, so a null request throws
        /// ArgumentNullException without reaching the log call in the catch.
        /// </summary>
        public static byte[] ToPacket(AuthorizationRequest dataObject)
        {
            CheckArgument(dataObject);

            try
            {
                // 4096 is only the stream's starting capacity. MemoryStream grows if the fields
                // need more, so a long name or key is not cut off.
                using (MemoryStream packetStream = new MemoryStream(4096))
                {
                    // Field order: the application Guid as raw bytes, then the name, then the key.
                    PacketFramer.Write(packetStream, dataObject.AuthorizationInfo.AppID.ToByteArray());
                    PacketFramer.Write(packetStream, dataObject.AuthorizationInfo.AppName);
                    PacketFramer.Write(packetStream, dataObject.AuthorizationInfo.AuthorizationKey);

                    // ToArray copies the bytes written so far and is called while the stream is
                    // still open inside the using block. The finished payload is then handed to
                    // the private id-plus-data builder.
                    return ToPacket(SystemPacketID.RequestAuthorization, packetStream.ToArray());
                }
            }
            catch( Exception exc )
            {
                // Both the message text and the exception object are passed to the logger, so the
                // log entry keeps the stack trace as well as the summary.
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                // The bare throw rethrows the original exception with its stack trace intact after
                // logging. Every method in this class follows this log-and-rethrow pattern.
                throw;
            }
            
        }

        /// <summary>
        /// Serializes a connect request as a single string field. A null request throws before the
        /// try. A null ConnectionUri instead throws NullReferenceException inside the try, and that
        /// exception is logged and rethrown.
        /// </summary>
        public static byte[] ToPacket( ConnectRequest dataObject )
        {
            CheckArgument(dataObject);

            try
            {
                // Only one field is written, so the payload is just the framed string that
                // PacketFramer produces for the Uri text.
                using (MemoryStream packetStream = new MemoryStream(4096))
                {
                    // The connection target goes on the wire as its string form.
                    PacketFramer.Write(packetStream, dataObject.ConnectionUri.ToString());

                    return ToPacket(GNSSPacketID.ConnectRequest, packetStream.ToArray());
                }
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Builds the configuration-change payload as two length-prefixed sub-frames: first the
        /// position frequency, then the realtime settings. ToReceiverConfiguration reads this
        /// layout by using the first length to jump to the second frame. Unlike the other request
        /// builders, this method calls no argument check, so a null object fails inside the try and
        /// is logged there.
        /// </summary>
        public static byte[] ToPacket(ReceiverConfiguration dataObject)
        {
            try
            {
                using (MemoryStream packetStream = new MemoryStream(4096))
                {
                    // If the enum value has no case below, None is written.
                    PacketConverter.WirePositionFrequencyType frequency = WirePositionFrequencyType.None;

                    // The public value is translated into the wire numbering, so the byte sent
                    // stays fixed even if PositionFrequencyType is renumbered. Example: TenHz is
                    // sent as 4, not as its public value.
                    switch (dataObject.ReceiverSettings.PositionFrequency)
                    {
                        case PositionFrequencyType.None:
                            frequency = WirePositionFrequencyType.None;
                            break;
                        case PositionFrequencyType.OneHz:
                            frequency = WirePositionFrequencyType.OneHz;
                            break;
                        case PositionFrequencyType.TwoHz:
                            frequency = WirePositionFrequencyType.TwoHz;
                            break;
                        case PositionFrequencyType.FiveHz:
                            frequency = WirePositionFrequencyType.FiveHz;
                            break;
                        case PositionFrequencyType.TenHz:
                            frequency = WirePositionFrequencyType.TenHz;
                            break;
                    }

                    // Each sub-frame is built in its own stream first, so that its length is known
                    // before the length byte is written.
                    using (MemoryStream positionFrequencyStream = new MemoryStream())
                    using (MemoryStream realtimeSettingsStream = new MemoryStream())
                    {
                        // The sub-frame holds the single frequency byte, cast from the wire enum,
                        // whose values run from 0 to 4.
                        PacketFramer.Write(positionFrequencyStream, (byte)frequency);

                        // The realtime writer appends its mask, source bytes and sections to the
                        // stream it is given, and writes no length of its own. That is why this
                        // method measures the stream and writes the length itself.
                        ToPacket(realtimeSettingsStream, dataObject.RealtimeSettings);

                        // Each sub-frame is written with a one-byte length in front, so the reader
                        // can jump from frame to frame. The cast keeps only the low byte, so each
                        // frame must stay under 256 bytes for its length to be read back
                        // correctly.
                        PacketFramer.Write(packetStream, (byte)positionFrequencyStream.Length);
                        PacketFramer.Write(packetStream, positionFrequencyStream.ToArray());
                        PacketFramer.Write(packetStream, (byte)realtimeSettingsStream.Length);
                        PacketFramer.Write(packetStream, realtimeSettingsStream.ToArray());

                        // The id used is ConfigurationChangeRequest. The packet is built before
                        // the using blocks dispose the two sub-streams, whose bytes have already
                        // been copied into packetStream.
                        return ToPacket(GNSSPacketID.ConfigurationChangeRequest, packetStream.ToArray());
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// A single-field payload. The option key is written with whichever PacketFramer.Write
        /// overload matches its type and is then sent under the InstallOptionRequest id. A null
        /// request throws before the try.
        /// </summary>
        public static byte[] ToPacket(InstallOptionRequest dataObject)
        {
            CheckArgument(dataObject);

            try
            {
                using (MemoryStream packetStream = new MemoryStream(4096))
                {
                    // A null request object is stopped by CheckArgument above. The key itself is
                    // not checked, so whatever Write does with it decides the outcome.
                    PacketFramer.Write(packetStream, dataObject.OptionKey);

                    return ToPacket(GNSSPacketID.InstallOptionRequest, packetStream.ToArray());
                }
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Authorization Parsing

        /// <summary>
        /// Reads only the first payload byte, and any bytes after it are ignored. A null or empty
        /// array throws from CheckArgument before the try, so that case is not logged here.
        /// Example: 1 gives Authorised, 2 gives ClientTooOld, and 7 gives NotAuthorised with a
        /// warning.
        /// </summary>
        public static AuthorizationResponse ToAuthorizationResponse(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                AuthorizationResponse.ResponseType responseType;

                // frameIndex is passed by ref so PacketFramer can move it on. Here it is read once
                // and not used again.
                byte dataByte = PacketFramer.GetByte(data, ref frameIndex);

                // Wire values 0, 1 and 2 are known. Anything else is treated as not authorised.
                switch (dataByte)
                {
                    case 0:
                        responseType = AuthorizationResponse.ResponseType.NotAuthorised;
                        break;
                    case 1:
                        responseType = AuthorizationResponse.ResponseType.Authorised;
                        break;
                    case 2:
                        responseType = AuthorizationResponse.ResponseType.ClientTooOld;
                        break;
                    default:
                        responseType = AuthorizationResponse.ResponseType.NotAuthorised;
                        // AssertFail only logs a warning. Parsing carries on with the fallback
                        // value set above.
                        AssertFail("Unknown AuthorizationResponseType", "Received {0} as the authorization response", dataByte);
                        break;
                }

                // The response wraps only the mapped enum. The raw byte is kept nowhere except in
                // the warning text when it was unknown.
                return new AuthorizationResponse(responseType);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Receiver Connected

        /// <summary>
        /// Parses the connected reply: four strings (device id, serial id, product version and an
        /// optional alpha/beta version), then six booleans. Each field is read in sequence through
        /// frameIndex, so a new wire field must be read at the same position it holds in the
        /// payload, or every flag after it shifts.
        /// </summary>
        public static ConnectedResponse ToConnected(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                ReceiverInfo receiverInfo = new ReceiverInfo();
                ReceiverCapabilities receiverCapabilities = new ReceiverCapabilities();

                receiverInfo.DeviceID = PacketFramer.GetString(data, ref frameIndex);
                receiverInfo.SerialID = PacketFramer.GetString(data, ref frameIndex);

                // The product version string is parsed by the VersionInfo constructor. Any
                // exception it raises for this string is caught below, logged and rethrown, and no
                // partial response is returned.
                receiverInfo.ProductVersion = new VersionInfo( PacketFramer.GetString( data, ref frameIndex ) );

                // This string is read even for release firmware, because it holds a fixed slot
                // ahead of the capability flags. An empty string there keeps the boolean reads
                // that follow aligned.
                var alphaBetaFirmwareString =  PacketFramer.GetString( data, ref frameIndex );

                // An empty or missing beta string means release firmware, and AlphaBetaVersion is
                // then left unset.
                receiverInfo.AlphaBetaFirmware = !string.IsNullOrEmpty( alphaBetaFirmwareString );

                if( receiverInfo.AlphaBetaFirmware )
                {
                    receiverInfo.AlphaBetaVersion = new VersionInfo( alphaBetaFirmwareString );
                }

                // The six capability flags are read in a fixed order, and each takes one boolean
                // from the payload.
                receiverCapabilities.PowerLevelCapable = PacketFramer.GetBool(data, ref frameIndex);
                receiverCapabilities.HasInternalAntenna = PacketFramer.GetBool(data, ref frameIndex);
                receiverCapabilities.HasExternalAntenna = PacketFramer.GetBool(data, ref frameIndex);
                receiverCapabilities.MultiHzPositionsCapable = PacketFramer.GetBool(data, ref frameIndex);
                receiverCapabilities.RTXCapable = PacketFramer.GetBool(data, ref frameIndex);
                receiverCapabilities.RTXSatelliteCapable = PacketFramer.GetBool(data, ref frameIndex);

                // Info and capabilities are combined into one ReceiverDetails, which is the only
                // content of the returned ConnectedResponse.
                var connectedResponse = new ConnectedResponse( new ReceiverDetails(receiverInfo, receiverCapabilities) );

                return connectedResponse;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Disconnect Parsing

        /// <summary>
        /// Reads one reason byte and maps it through the wire enum; any bytes after it are ignored.
        /// An unknown value does not throw. Example: byte 3 becomes ReceiverReset, while byte 9
        /// becomes Unknown and logs "Received 9 as the disconnect reason".
        /// </summary>
        public static ReceiverDisconnect ToReceiverDisconnect(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                DisconnectedReason reason = DisconnectedReason.Unknown;

                byte dataByte = PacketFramer.GetByte(data, ref frameIndex);

                // The byte is cast to the wire enum and mapped explicitly, so the public enum's
                // numeric values do not need to match the wire.
                switch ((WireDisconnectedReason)dataByte)
                {
                    case WireDisconnectedReason.Unknown:
                        reason = DisconnectedReason.Unknown;
                        break;
                    case WireDisconnectedReason.Normal:
                        reason = DisconnectedReason.Normal;
                        break;
                    case WireDisconnectedReason.TimeoutOccurred:
                        reason = DisconnectedReason.TimeoutOccurred;
                        break;
                    case WireDisconnectedReason.ReceiverReset:
                        reason = DisconnectedReason.ReceiverReset;
                        break;
                    case WireDisconnectedReason.ReceiverPowerDown:
                        reason = DisconnectedReason.ReceiverPowerDown;
                        break;
                    default:
                        reason = DisconnectedReason.Unknown;
                        AssertFail("Unknown DisconnectReason", "Received {0} as the disconnect reason", dataByte);
                        break;
                }

                return new ReceiverDisconnect(reason);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Has the same single-byte shape as the disconnect parser but uses its own wire enum and
        /// public enum. Example: byte 4 becomes BadUri, and byte 0 becomes Unknown without any
        /// warning, because 0 is a defined wire value.
        /// </summary>
        public static ReceiverConnectFailed ToReceiverConnectFailed(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                ConnectFailedReason reason = ConnectFailedReason.Unknown;

                byte dataByte = PacketFramer.GetByte(data, ref frameIndex);

                // Same explicit mapping: unknown bytes become Unknown and are logged.
                switch ((WireConnectFailedReason)dataByte)
                {
                    case WireConnectFailedReason.Unknown:
                        reason = ConnectFailedReason.Unknown;
                        break;
                    case WireConnectFailedReason.FailedToOpen:
                        reason = ConnectFailedReason.FailedToOpen;
                        break;
                    case WireConnectFailedReason.FailedToConnect:
                        reason = ConnectFailedReason.FailedToConnect;
                        break;
                    case WireConnectFailedReason.TimeoutOccurred:
                        reason = ConnectFailedReason.TimeoutOccurred;
                        break;
                    case WireConnectFailedReason.BadUri:
                        reason = ConnectFailedReason.BadUri;
                        break;
                    default:
                        reason = ConnectFailedReason.Unknown;
                        AssertFail("Unknown ConnectFailedReason", "Received {0} as the connect failed reason", dataByte);
                        break;
                }

                return new ReceiverConnectFailed(reason);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Configure Receiver Parsing

        /// <summary>
        /// Parses the two-sub-frame configuration payload laid out by the ReceiverConfiguration
        /// builder. Only the first frame's length is used to find the second frame. The
        /// position-frequency frame is read as one byte, so any extra bytes in it are stepped over
        /// by the jump.
        /// </summary>
        public static ReceiverConfiguration ToReceiverConfiguration(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int index = 0;

                // The configuration payload is two sub-frames, each led by a one-byte length. This
                // first byte is the length of the position-frequency frame. The realtime frame
                // starts one byte past it, which skips this length byte. Example: a length of 1
                // puts the realtime frame's length byte at index 2 and its data at index 3.
                byte frameSize = PacketFramer.GetByte(data, ref index);
                int realtimeSettingsIndex = frameSize + 1;

                // This reads the single byte of the position-frequency frame. If that frame were
                // longer, the jump below would still land on the realtime frame's length byte.
                byte positionFrequency = PacketFramer.GetByte(data, ref index);

                // Move to the realtime settings frame and skip over its size
                index = realtimeSettingsIndex;
                // This is the realtime frame's own length byte. It is read only to step over it;
                // the section is then parsed field by field.
                frameSize = PacketFramer.GetByte(data, ref index);

                // index now points at the realtime data. ToRealtimeSettings moves it past the
                // mask, the source bytes and each section it reads.
                RealtimeSettings realTimeSettings = ToRealtimeSettings(data, ref index);

                ReceiverConfiguration configuration = new ReceiverConfiguration()
                {
                    ReceiverSettings = new ReceiverSettings()
                    {
                        PositionFrequency = (PositionFrequencyType)positionFrequency
                    },
                    RealtimeSettings = realTimeSettings
                };

                return configuration;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Parses a realtime-settings block starting at frameIndex and leaves frameIndex just after
        /// the last section it read, so a caller can go on reading. The layout is a 16-bit mask, a
        /// source byte, a backup source byte, then the sections the mask names. Sections whose bit
        /// is clear keep whatever value the new RealtimeSettings object holds.
        /// </summary>
        public static RealtimeSettings ToRealtimeSettings(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                RealtimeSettings rtcSettings = new RealtimeSettings();

                // The mask says which optional sections follow the two RTC source bytes. Sections
                // must be read in the same fixed order the writer uses: Internet, OmniSTAR, SBAS,
                // then ITRF epoch. Each has a variable size, so the frame index only lines up if
                // that order is kept.
                RealtimeSettingsMask mask = (RealtimeSettingsMask)PacketFramer.GetUInt16(data, ref frameIndex);

                // ToRTCSettings reads the two source bytes, so frameIndex is now at the first
                // optional section.
                RTCSettings settings = ToRTCSettings(data, ref frameIndex);

                // Only the two source fields are copied onto the settings object, which already
                // holds its own RTCSettings instance.
                rtcSettings.RTCSettings.Source = settings.Source;
                rtcSettings.RTCSettings.BackupSource = settings.BackupSource;

                // Example: a mask of 0x000A (Internet and SBAS) reads the Internet section, skips
                // OmniSTAR, then reads SBAS. That leaves a mask of 0 and logs no warning.
                if (RealtimeSettingsMask.RealtimeSettingsMask_Internet == (RealtimeSettingsMask.RealtimeSettingsMask_Internet & mask))
                {
                    rtcSettings.InternetSettings = ToInternetSettings(data, ref frameIndex);

                    // Each handled bit is cleared, so anything left on the mask at the end is a
                    // section this reader does not know.
                    mask = mask & ~RealtimeSettingsMask.RealtimeSettingsMask_Internet;
                }

                if (RealtimeSettingsMask.RealtimeSettingsMask_OmniSTAR == (RealtimeSettingsMask.RealtimeSettingsMask_OmniSTAR & mask))
                {
                    rtcSettings.OmniSTARSettings = ToOmniSTARSettings(data, ref frameIndex);

                    mask = mask & ~RealtimeSettingsMask.RealtimeSettingsMask_OmniSTAR;
                }

                if (RealtimeSettingsMask.RealtimeSettingsMask_SBAS == (RealtimeSettingsMask.RealtimeSettingsMask_SBAS & mask))
                {
                    rtcSettings.SBASSettings = ToSBASSettings(data, ref frameIndex);

                    mask = mask & ~RealtimeSettingsMask.RealtimeSettingsMask_SBAS;
                }

                // ITRF epoch is the last known section on the wire. After this block, any bits
                // still set are only reported, not read.
                if (RealtimeSettingsMask.RealtimeSettingsMask_ITRFEpoch == (RealtimeSettingsMask.RealtimeSettingsMask_ITRFEpoch & mask))
                {
                    rtcSettings.ITRFEpochSettings = ToRTCSettingsITRFEpoch(data, ref frameIndex);

                    mask = mask & ~RealtimeSettingsMask.RealtimeSettingsMask_ITRFEpoch;
                }

                // Leftover bits only produce a warning. Sections after a known one that carry an
                // unknown bit are not consumed, so the frame index stops short of them.
                Assert(mask == RealtimeSettingsMask.RealtimeSettingsMask_None, "Unknown RealtimeSettings mask",
                    "{0} left on the realtime settings mask",
                    mask);

                return rtcSettings;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Reads the primary source byte and then the backup source byte, and maps each through its
        /// own numbering. The two numberings differ: byte 2 is Internet as a primary source but
        /// SBAS as a backup source.
        /// </summary>
        public static RTCSettings ToRTCSettings(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                RTCSettings rtcSettings = new RTCSettings();

                byte sourceType = PacketFramer.GetByte(data, ref frameIndex);

                // Wire values 0 to 5 are mapped. Unknown bytes fall back to Unknown with a
                // warning.
                switch (sourceType)
                {
                    // Byte 1 maps to Unknown as a normal case and logs nothing. Only bytes above 5
                    // reach the default branch and produce a warning.
                    case 0:
                        rtcSettings.Source = RTCSourceType.None;
                        break;
                    case 1:
                        rtcSettings.Source = RTCSourceType.Unknown;
                        break;
                    case 2:
                        rtcSettings.Source = RTCSourceType.Internet;
                        break;
                    case 3:
                        rtcSettings.Source = RTCSourceType.OmniSTAR;
                        break;
                    case 4:
                        rtcSettings.Source = RTCSourceType.SBAS;
                        break;
                    case 5:
                        rtcSettings.Source = RTCSourceType.OmniSTAR_and_Internet;
                        break;
                    default:
                        rtcSettings.Source = RTCSourceType.Unknown;
                        AssertFail("Unknown RTCSourceType", "Received unknown source type {0}", sourceType);
                        break;
                }

                // The backup byte follows the primary byte directly, with no separator, and is
                // read even when the primary source is None.
                byte backupSourceType = PacketFramer.GetByte(data, ref frameIndex);

                // A backup source has only None, Unknown and SBAS on the wire.
                switch (backupSourceType)
                {
                    case 0:
                        rtcSettings.BackupSource = RTCBackupSourceType.None;
                        break;
                    case 1:
                        rtcSettings.BackupSource = RTCBackupSourceType.Unknown;
                        break;
                    case 2:
                        rtcSettings.BackupSource = RTCBackupSourceType.SBAS;
                        break;
                    default:
                        rtcSettings.BackupSource = RTCBackupSourceType.Unknown;
                        AssertFail("Unknown RTCBackupSourceType", "Received unknown backup source type {0}", backupSourceType);
                        break;
                }


                return rtcSettings;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Reads one server-type byte and maps it through WireInternetServerType. It is shared by
        /// the Internet settings parser and the Internet status parser, and it calls no argument
        /// check of its own, because both of those callers run CheckArgument first.
        /// </summary>
        public static InternetServerType ToInternetServerType(byte[] data, ref int frameIndex)
        {
            try
            {
                InternetServerType internetServerType = InternetServerType.None;

                byte serverType = PacketFramer.GetByte(data, ref frameIndex);
                switch ((WireInternetServerType)serverType)
                {
                    case WireInternetServerType.None:
                        internetServerType = InternetServerType.None;
                        break;
                    case WireInternetServerType.Direct:
                        internetServerType = InternetServerType.Direct;
                        break;
                    case WireInternetServerType.NTRIP:
                        internetServerType = InternetServerType.NTRIP;
                        break;
                    case WireInternetServerType.RTX:
                        internetServerType = InternetServerType.RTX;
                        break;
                    // An unknown byte becomes None. Because None has no Uri on the wire, the
                    // Internet settings parser then reads no Uri string after it.
                    default:
                        internetServerType = InternetServerType.None;
                        AssertFail("Unknown InternetServerType", "Received InternetServerType: {0}", serverType);
                        break;
                }

                return internetServerType;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }


        /// <summary>
        /// The layout is a server byte, a source-base byte, a Uri string for Direct and NTRIP, then
        /// three NTRIP strings for NTRIP only. The mapped server type decides which of these are
        /// read. Example: server byte 2 (NTRIP) reads the Uri followed by source details, username
        /// and password, while byte 3 (RTX) stops after the source-base byte.
        /// </summary>
        public static RTCSettingsInternet ToInternetSettings(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                RTCSettingsInternet internetSettings = new RTCSettingsInternet();

                internetSettings.Server = ToInternetServerType(data, ref frameIndex);

                // The source-base byte is present for every server type, including None and RTX,
                // so it is read before the type-dependent fields.
                byte sourceBase = PacketFramer.GetByte(data, ref frameIndex);

                // Wire values 0 to 2. An unknown byte falls back to Auto.
                switch (sourceBase)
                {
                    case 0:
                        internetSettings.SourceBase = SourceBaseType.Auto;
                        break;
                    case 1:
                        internetSettings.SourceBase = SourceBaseType.SingleBase;
                        break;
                    case 2:
                        internetSettings.SourceBase = SourceBaseType.VRS;
                        break;
                    default:
                        internetSettings.SourceBase = SourceBaseType.Auto;
                        AssertFail("Unknown NTRIP SourceBase", "Received SourceBase: {0}", sourceBase);
                        break;
                }

                // Only Direct and NTRIP servers are followed by a Uri string; None and RTX have
                // none on the wire.
                if (internetSettings.Server == InternetServerType.Direct || internetSettings.Server == InternetServerType.NTRIP)
                {
                    // The Uri constructor throws on a string that is empty or not absolute. That
                    // exception is logged and rethrown.
                    internetSettings.Uri = new Uri(PacketFramer.GetString(data, ref frameIndex));
                }

                // NTRIP credentials follow the Uri and exist only for NTRIP servers.
                if (internetSettings.Server == InternetServerType.NTRIP)
                {
                    // The NTRIP reader continues from the index left after the Uri string. Its
                    // three strings are the last fields of the section.
                    internetSettings.NTRIPSettings = ToNTRIPSettings(data, ref frameIndex);
                }
                return internetSettings;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Three strings in a fixed order. Object initializer assignments run in the order they are
        /// written, so the three reads happen in that order too.
        /// </summary>
        public static SettingsNTRIP ToNTRIPSettings(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                return new SettingsNTRIP()
                {
                    SourceDetails = PacketFramer.GetString(data, ref frameIndex),
                    Username = PacketFramer.GetString(data, ref frameIndex),
                    Password = PacketFramer.GetString(data, ref frameIndex)
                };
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Reads one service byte. Only 0 and 8 are defined, so bytes 1 to 7 and anything above 8
        /// become Off with a warning. The argument check is left to its callers, which are the
        /// OmniSTAR settings and status parsers, and both run CheckArgument first.
        /// </summary>
        public static OmniSTARServiceType ToOmniSTARServiceType(byte[] data, ref int frameindex)
        {
            try
            {
                OmniSTARServiceType omniSTARServiceType = OmniSTARServiceType.Off;
                byte serviceType = PacketFramer.GetByte(data, ref frameindex);
                // On the wire the RTX service is 8, not 1. See WireOmniSTARServiceType.
                switch ((WireOmniSTARServiceType)serviceType)
                {
                    case WireOmniSTARServiceType.Off:
                        omniSTARServiceType = OmniSTARServiceType.Off;
                        break;
                    case WireOmniSTARServiceType.RTX:
                        omniSTARServiceType = OmniSTARServiceType.RTX;
                        break;
                    default:
                        omniSTARServiceType = OmniSTARServiceType.Off;
                        AssertFail("Unknown OmniSTAR ServiceType", "Received OmniSTAR ServiceType: {0}", serviceType);
                        break;
                }

                return omniSTARServiceType;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The layout is a service byte, a satellite byte, a 32-bit frequency and a 16-bit data
        /// rate, which is the order the OmniSTAR section writer uses.
        /// </summary>
        public static RTCSettingsOmniSTAR ToOmniSTARSettings(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                RTCSettingsOmniSTAR omniSTARSettings = new RTCSettingsOmniSTAR();

                omniSTARSettings.Service = ToOmniSTARServiceType(data, ref frameIndex);

                // Example: byte 0 gives Auto, 1 gives Custom, and 5 gives Custom with a warning.
                byte satelliteType = PacketFramer.GetByte(data, ref frameIndex);

                switch ((WireOmniSTARSatelliteType)satelliteType)
                {
                    case WireOmniSTARSatelliteType.Auto:
                        omniSTARSettings.Satellite = OmniSTARSatelliteType.Auto;
                        break;
                    case WireOmniSTARSatelliteType.Custom:
                        omniSTARSettings.Satellite = OmniSTARSatelliteType.Custom;
                        break;
                    default:
                        // Unknown satellite bytes fall back to Custom, not Auto.
                        omniSTARSettings.Satellite = OmniSTARSatelliteType.Custom;
                        AssertFail("Unknown OmniSTAR SatelliteType", "Recieved OmniSTAR SatelliteType: {0}", satelliteType);
                        break;
                }

                // The frequency is a 32-bit unsigned value and the data rate a 16-bit one,
                // matching the writer.
                omniSTARSettings.FrequencyHz = PacketFramer.GetUInt32(data, ref frameIndex);

                omniSTARSettings.DataRate = PacketFramer.GetUInt16(data, ref frameIndex);

                return omniSTARSettings;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The SBAS section is a single boolean, read back from the one byte the SBAS writer
        /// produces.
        /// </summary>
        public static RTCSettingsSBAS ToSBASSettings(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                return new RTCSettingsSBAS()
                {
                    AllowTestMode = PacketFramer.GetBool(data, ref frameIndex)
                };
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The layout is a frame-flag byte, a 16-bit epoch, a tectonic-plate byte and a 16-bit
        /// apply flag. The three enum fields are cast directly from the raw values, with no lookup,
        /// so any value is accepted and nothing is logged.
        /// </summary>
        public static RTCSettingsITRFEpoch ToRTCSettingsITRFEpoch(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                return new RTCSettingsITRFEpoch()
                {
                    FrameFlag = (FrameFlagType)PacketFramer.GetByte(data, ref frameIndex),
                    Epoch = PacketFramer.GetInt16(data, ref frameIndex),
                    TectonicPlate = (TectonicPlateType)PacketFramer.GetByte(data, ref frameIndex),
                    ApplyFlag = (ApplyFlagType)PacketFramer.GetUInt16(data, ref frameIndex)
                };
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Configure Receiver Conversion

        /// <summary>
        /// Writes the realtime-settings block into a stream the caller supplies, with no length
        /// prefix, because the caller adds any framing. Whether a section is present is decided
        /// only by whether its property is null, so setting a property to null is how a section is
        /// left out. ToRealtimeSettings reads this block back.
        /// </summary>
        public static void ToPacket(Stream stream, RealtimeSettings dataObject)
        {
            try
            {
                // Bits are set only for sections that are present (non-null). The reader relies on
                // this mask to know which sections follow.
                RealtimeSettingsMask mask = RealtimeSettingsMask.RealtimeSettingsMask_None;

                // Example: with Internet and ITRF epoch set and OmniSTAR and SBAS null, the mask
                // is 0x0002 | 0x0010 = 0x0012.
                if (dataObject.InternetSettings != null)
                {
                    mask = mask | RealtimeSettingsMask.RealtimeSettingsMask_Internet;
                }

                if (dataObject.OmniSTARSettings != null)
                {
                    mask = mask | RealtimeSettingsMask.RealtimeSettingsMask_OmniSTAR;
                }

                if (dataObject.SBASSettings != null)
                {
                    mask = mask | RealtimeSettingsMask.RealtimeSettingsMask_SBAS;
                }

                if (dataObject.ITRFEpochSettings != null)
                {
                    mask = mask | RealtimeSettingsMask.RealtimeSettingsMask_ITRFEpoch;
                }

                // The mask goes out as two bytes from BitConverter, so they are in the host's byte
                // order. The reader takes them back with GetUInt16.
                PacketFramer.Write(stream, BitConverter.GetBytes((ushort)mask));

                // The source and backup source bytes always come right after the mask, before any
                // optional section. The reader expects this fixed position.
                ToPacket(stream, dataObject.RTCSettings);

                // Sections are written in the same order they are tested when decoding: Internet,
                // OmniSTAR, SBAS, ITRF epoch. Reordering these blocks would misalign every later
                // field.
                if (RealtimeSettingsMask.RealtimeSettingsMask_Internet ==
                    (RealtimeSettingsMask.RealtimeSettingsMask_Internet & mask))
                {
                    // Each section writer logs an error and returns when given null. The mask test
                    // above only lets non-null sections through, so that path is not reached from
                    // here.
                    ToPacket(stream, dataObject.InternetSettings);
                }

                if (RealtimeSettingsMask.RealtimeSettingsMask_OmniSTAR ==
                    (RealtimeSettingsMask.RealtimeSettingsMask_OmniSTAR & mask))
                {
                    ToPacket(stream, dataObject.OmniSTARSettings);
                }

                if (RealtimeSettingsMask.RealtimeSettingsMask_SBAS ==
                    (RealtimeSettingsMask.RealtimeSettingsMask_SBAS & mask))
                {
                    ToPacket(stream, dataObject.SBASSettings);
                }

                if (RealtimeSettingsMask.RealtimeSettingsMask_ITRFEpoch ==
                    (RealtimeSettingsMask.RealtimeSettingsMask_ITRFEpoch & mask))
                {
                    ToPacket(stream, dataObject.ITRFEpochSettings);
                }
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Writes the source and backup source as one byte each, using the public enums' own
        /// numbers. Unlike the section writers below, a null stream or null settings throw
        /// ArgumentNullException through CheckArguments instead of being logged and skipped.
        /// </summary>
        public static void ToPacket(Stream stream, RTCSettings dataObject)
        {
            CheckArguments( stream, dataObject );

            try
            {
                PacketFramer.Write(stream, (byte)dataObject.Source);
                PacketFramer.Write(stream, (byte)dataObject.BackupSource);
            }
            catch ( Exception exc )
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Writes the Internet section in the layout ToInternetSettings reads: the server byte and
        /// source-base byte, then fields chosen by server type. A null section is logged and
        /// produces no bytes.
        /// </summary>
        public static void ToPacket(Stream stream, RTCSettingsInternet dataObject)
        {
            // A null section is logged and nothing is written. The method returns rather than
            // throwing.
            if (dataObject == null)
            {
                Log.Instance(typeof(PacketConverter)).Error("dataObject cannot be null");
                return;
            }

            try
            {
                // Both bytes are written before the switch, so they are present for every server
                // type, matching the reader, which reads both before it branches.
                PacketFramer.Write(stream, (byte)dataObject.Server);
                PacketFramer.Write(stream, (byte)dataObject.SourceBase);

                // The fields written here must mirror ToInternetSettings: server byte, source-base
                // byte, then the Uri for Direct and NTRIP, then the NTRIP strings.
                switch (dataObject.Server)
                {
                    case InternetServerType.None:
                    case InternetServerType.RTX:
                        {
                            // RTX doesnt have a Uri as there is only one available
                            break;
                        }
                    // Direct writes only the Uri text. A null Uri throws NullReferenceException,
                    // and the catch below logs and rethrows it.
                    case InternetServerType.Direct:
                        {
                            PacketFramer.Write(stream, dataObject.Uri.ToString());
                            break;
                        }
                    case InternetServerType.NTRIP:
                        {
                            PacketFramer.Write(stream, dataObject.Uri.ToString());
                            // If NTRIPSettings is null, the NTRIP writer logs and returns. The
                            // section then ends right after the Uri string.
                            ToPacket(stream, dataObject.NTRIPSettings);
                            break;
                        }
                    default:
                        {
                            // By the time an unmapped server type throws, the two leading bytes
                            // are already in the stream.
                            throw new NotImplementedException();
                        }
                }
                
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// A null object is logged and writes nothing, the same as the other section writers.
        /// Otherwise the three strings go out back to back with no count in front of them.
        /// </summary>
        public static void ToPacket(Stream stream, SettingsNTRIP dataObject)
        {
            if (dataObject == null)
            {
                Log.Instance(typeof(PacketConverter)).Error("dataObject cannot be null");
                return;
            }
            try
            {
                // The field order is source details, username, password, which is what
                // ToNTRIPSettings reads back.
                PacketFramer.Write(stream, dataObject.SourceDetails.ToString());
                PacketFramer.Write(stream, dataObject.Username);
                PacketFramer.Write(stream, dataObject.Password);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The field order matches ToOmniSTARSettings: service, satellite, frequency, then data
        /// rate. A null section is logged and skipped.
        /// </summary>
        public static void ToPacket(Stream stream, RTCSettingsOmniSTAR dataObject)
        {
            if (dataObject == null)
            {
                Log.Instance(typeof(PacketConverter)).Error("dataObject cannot be null");
                return;
            }

            try
            {
                PacketFramer.Write(stream, (byte)dataObject.Service);
                PacketFramer.Write(stream, (byte)dataObject.Satellite);
                // The frequency (4 bytes) and data rate (2 bytes) come from BitConverter, so they
                // are in host byte order.
                PacketFramer.Write(stream, BitConverter.GetBytes((uint)dataObject.FrequencyHz));
                PacketFramer.Write(stream, BitConverter.GetBytes((ushort)dataObject.DataRate));
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The single byte written here is what ToSBASSettings reads back with GetBool. A null
        /// section is logged and nothing is written.
        /// </summary>
        public static void ToPacket(Stream stream, RTCSettingsSBAS dataObject)
        {
            if (dataObject == null)
            {
                Log.Instance(typeof(PacketConverter)).Error("dataObject cannot be null");
                return;
            }
            try
            {
                // BitConverter writes a bool as a single byte (1 or 0).
                PacketFramer.Write(stream, BitConverter.GetBytes(dataObject.AllowTestMode));
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The layout matches ToRTCSettingsITRFEpoch: flag byte, 16-bit epoch, plate byte, then a
        /// 16-bit apply flag. A null section is logged and skipped.
        /// </summary>
        public static void ToPacket(Stream stream, RTCSettingsITRFEpoch dataObject)
        {
            if (dataObject == null)
            {
                Log.Instance(typeof(PacketConverter)).Error("dataObject cannot be null");
                return;
            }
            try
            {
                PacketFramer.Write(stream, (byte)dataObject.FrameFlag);
                // The epoch is narrowed to 16 bits; the reader takes it back with GetInt16.
                PacketFramer.Write(stream, BitConverter.GetBytes((short)dataObject.Epoch));
                PacketFramer.Write(stream, (byte)dataObject.TectonicPlate);
                // The apply flag is written as two bytes, to match the GetUInt16 used when
                // reading.
                PacketFramer.Write(stream, BitConverter.GetBytes((ushort)dataObject.ApplyFlag));
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Arbitration Converison

        /// <summary>
        /// Reads a Guid from offset zero and ignores any bytes after it. Unlike most parsers here,
        /// the catch logs a fixed message and uses the generic Log.Instance form.
        /// </summary>
        public static UserPermissionRequest ToUserPermissionRequest(byte[] data)
        {
            CheckArgument(data);

            try
            {
                var request = new UserPermissionRequest();
                int index = 0;

                // The payload is just the identifier Guid.
                request.Identifier = PacketFramer.GetGuid(data, ref index);

                return request;
            }
            catch (Exception exc)
            {
                Log.Instance<PacketConverter>().Error("Failed to parse ArbitrationRequest", exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Operation Converison

        /// <summary>
        /// Maps one operation byte. Each case returns at once, so there is no fallback variable,
        /// and an unknown byte returns None after a warning. There is no argument check here,
        /// because both callers run CheckArgument first.
        /// </summary>
        public static ReceiverOperationType ToOperationType(byte[] data, ref int frameIndex)
        {
            try
            {
                var dataByte = PacketFramer.GetByte(data, ref frameIndex);

                // Unknown operation bytes are logged and reported as None, never thrown.
                switch ((WireReceiverOperationType)dataByte)
                {
                    case WireReceiverOperationType.None:
                        return ReceiverOperationType.None;
                    case WireReceiverOperationType.InstallOption:
                        return ReceiverOperationType.InstallOption;
                    case WireReceiverOperationType.Reset:
                        return ReceiverOperationType.Reset;
                    case WireReceiverOperationType.PowerDown:
                        return ReceiverOperationType.PowerDown;
                    default:
                        AssertFail("Unknown Operation Type", "Received Operation Type: {0}", dataByte);
                        return ReceiverOperationType.None;
                }
            }
            catch (Exception exc)
            {
                Log.Instance<PacketConverter>().Error("Failed to parse ArbitrationRequest", exc);
                throw;
            }
        }

        /// <summary>
        /// The layout is an operation-type byte, then a boolean saying whether a notification
        /// should be sent. It shares ToOperationType with ToOperationOccurred, so both packets
        /// begin with the same type byte.
        /// </summary>
        public static OperationOccurring ToOperationOccurring(byte[] data)
        {
            CheckArgument(data);

            try
            {
                var index = 0;

                var type = ToOperationType(data, ref index);
                // One type byte and then one boolean.
                var sendNotification = PacketFramer.GetBool(data, ref index);

                return new OperationOccurring(new ReceiverOperation(type), sendNotification);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Starts with the same leading type byte as ToOperationOccurring. The second field is read
        /// as a raw byte and converted here, instead of through GetBool.
        /// </summary>
        public static OperationOccurred ToOperationOccurred(byte[] data)
        {
            CheckArgument(data);

            try
            {
                var index = 0;

                var type = ToOperationType(data, ref index);
                // Convert.ToBoolean treats any non-zero byte as true.
                var result = Convert.ToBoolean(PacketFramer.GetByte(data, ref index));

                return new OperationOccurred(new ReceiverOperation(type), result);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Hardware Status Parsing

        /// <summary>
        /// Six fields are read in sequence from offset zero, and any trailing bytes are ignored.
        /// The order of the assignments below is the wire order.
        /// </summary>
        public static HardwareStatus ToHardwareStatus(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                HardwareStatus status = new HardwareStatus();

                status.IsCharging = PacketFramer.GetBool(data, ref frameIndex);
                // Percentages arrive as doubles between the charging flag and the two antenna
                // flags.
                status.PowerPercent = PacketFramer.GetDouble(data, ref frameIndex);
                status.BatteryLowPercent = PacketFramer.GetDouble(data, ref frameIndex);
                status.BatteryDeadPercent = PacketFramer.GetDouble(data, ref frameIndex);
                status.AntennaConnected = PacketFramer.GetBool(data, ref frameIndex);
                status.ExternalAntenna = PacketFramer.GetBool(data, ref frameIndex);

                return status;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Tracking State Parsing

        /// <summary>
        /// Wraps the result of the private reader in a new WeekTime. That private overload also
        /// serves ToPositionSolution, where the week time is only the first field of a longer
        /// payload.
        /// </summary>
        public static WeekTime ToWeekTime(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;

                // The public overload always parses from offset zero.
                return new WeekTime(ToWeekTime(data, ref frameIndex));
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Parses a count byte followed by that many satellite records. A count of zero skips the
        /// loop and returns a TrackingState with no details set.
        /// </summary>
        public static TrackingState ToTrackingState(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                // The count is one byte, so at most 255 satellite records follow. Each record has
                // a variable length because of its band list.
                byte svCount = PacketFramer.GetByte(data, ref frameIndex);
                TrackingState trackingState = new TrackingState();
                SatelliteDetails details = null;

                // Records carry no length prefix. Misreading one record, for example through a
                // wrong band count, misplaces every record after it, so each must be read in full
                // before the next.
                for (int index = 0; index < svCount; index++)
                {
                    details = ToSatelliteDetails(data, ref frameIndex);

                    // Each record is passed to SetDetails as it is parsed.
                    trackingState.SetDetails(details);
                }

                return trackingState;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Position Solution Parsing

        /// <summary>
        /// Bit values of the position-solution flag word. Each set bit means that block is present
        /// in the payload.
        /// </summary>
        [Flags]
        protected enum PositionSolutionFlags : ushort
        {
            /// <summary>
            /// When no bits are set, the solution holds only its week time and mode.
            /// </summary>
            None = 0,
            PositionValid = 1,
            Velocity2DValid = 2,
            Velocity3DValid = 4,
            HeadingValid = 8,
            CEAValid = 16,
            DOPInfoValid = 32,
            AugmentationValid = 64,
            /// <summary>
            /// 128 is the highest known bit. Any bit above it in the 16-bit word survives the
            /// clearing below and is logged as unknown.
            /// </summary>
            SatellitesValid = 128,
        };

        /// <summary>
        /// The layout is the week time (16-, 32- and 16-bit values), a mode byte, a 16-bit flag
        /// word, then each flagged block. Blocks differ in size: position is three doubles and a
        /// bool, DOP is four doubles, and satellites are a counted SVID list. Example: flags 0x0021
        /// (PositionValid and DOPInfoValid) read a position, then DOP info, and nothing else.
        /// </summary>
        public static PositionSolution ToPositionSolution(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                PositionSolution solution = new PositionSolution();

                solution.WeekTime = ToWeekTime(data, ref frameIndex);
                // The mode byte is cast directly to the public enum with no lookup, so unknown
                // values pass through without a warning.
                solution.SolutionMode = (PositionSolutionModeType)PacketFramer.GetByte(data, ref frameIndex);
                
                // The flags say which optional blocks follow. The blocks come in read order, not
                // bit order: DOP info (32) is read before CEA (16). Keep the sequence of the
                // if-blocks as it is.
                PositionSolutionFlags flags = (PositionSolutionFlags)PacketFramer.GetUInt16(data, ref frameIndex);

                if ((PositionSolutionFlags.PositionValid == (PositionSolutionFlags.PositionValid & flags)))
                {
                    solution.Position = ToPosition(data, ref frameIndex);

                    // Each consumed flag is cleared so the check at the end sees only bits this
                    // parser does not understand.
                    flags = flags & ~PositionSolutionFlags.PositionValid;
                }

                if ((PositionSolutionFlags.Velocity2DValid == (PositionSolutionFlags.Velocity2DValid & flags)))
                {
                    solution.Velocity2D = ToAxis2D(data, ref frameIndex);

                    flags = flags & ~PositionSolutionFlags.Velocity2DValid;
                }

                if ((PositionSolutionFlags.Velocity3DValid == (PositionSolutionFlags.Velocity3DValid & flags)))
                {
                    solution.Velocity3D = ToAxis3D(data, ref frameIndex);

                    flags = flags & ~PositionSolutionFlags.Velocity3DValid;
                }

                if ((PositionSolutionFlags.HeadingValid == (PositionSolutionFlags.HeadingValid & flags)))
                {
                    solution.Heading = ToHeading(data, ref frameIndex);

                    flags = flags & ~PositionSolutionFlags.HeadingValid;
                }

                // DOP info is read ahead of CEA even though its flag bit is higher. Moving this
                // block below CEA would shift every later field.
                if ((PositionSolutionFlags.DOPInfoValid == (PositionSolutionFlags.DOPInfoValid & flags)))
                {
                    solution.DOPInfo = ToDOPInfo(data, ref frameIndex);

                    flags = flags & ~PositionSolutionFlags.DOPInfoValid;
                }

                if ((PositionSolutionFlags.CEAValid == (PositionSolutionFlags.CEAValid & flags)))
                {
                    // CEA uses the two-double Axis2D reader, the same one used for 2D velocity.
                    solution.CEA = ToAxis2D(data, ref frameIndex);

                    flags = flags & ~PositionSolutionFlags.CEAValid;
                }

                if ((PositionSolutionFlags.AugmentationValid == (PositionSolutionFlags.AugmentationValid & flags)))
                {
                    solution.Augmentation = ToAugmentation(data, ref frameIndex);

                    flags = flags & ~PositionSolutionFlags.AugmentationValid;
                }

                if ((PositionSolutionFlags.SatellitesValid == (PositionSolutionFlags.SatellitesValid & flags)))
                {
                    // The satellite list reader returns null for a count of zero, so Satellites
                    // may still be null after this assignment.
                    solution.Satellites = ToSVIDArray(data, ref frameIndex);

                    flags = flags & ~PositionSolutionFlags.SatellitesValid;
                }

                // Unknown flags are only logged. The solution is still returned, with those blocks
                // left unread.
                Assert(flags == PositionSolutionFlags.None, "Unknown PositionSolution Flags", "Remaining flags: {0}", flags);

                return solution;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - RTC Status Parsing

        /// <summary>
        /// The 32-bit value is passed to RTCStatus unchanged, and no bits are decoded here. Bytes
        /// after the first four are ignored.
        /// </summary>
        public static RTCStatus ToRTCStatus(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;

                // The whole status is a single 32-bit value.
                return new RTCStatus(PacketFramer.GetInt32(data, ref frameIndex));
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The layout is a server-type byte, a connected flag, an error byte, then 64-bit bytes
        /// received and 64-bit time connected. Example: error byte 7 maps to WaitingForPosition,
        /// while byte 8 or higher maps to Unknown with a warning.
        /// </summary>
        public static RTCStatusInternet ToInternetStatus(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                RTCStatusInternet internetStatus = new RTCStatusInternet();

                // This uses the same server-type mapping as the Internet settings, so an unknown
                // byte becomes None here too.
                internetStatus.ServerType = ToInternetServerType(data, ref frameIndex);
                internetStatus.IsConnected = PacketFramer.GetBool(data, ref frameIndex);

                // The connection error sits between the connected flag and the byte/time counters.
                // Unknown bytes map to Unknown.
                byte connectionError = PacketFramer.GetByte(data, ref frameIndex);
                switch ((WireInternetConnectionErrorType)connectionError)
                {
                    case WireInternetConnectionErrorType.None:
                        internetStatus.ConnectionError = InternetConnectionError.None;
                        break;
                    case WireInternetConnectionErrorType.NotAuthorised:
                        internetStatus.ConnectionError = InternetConnectionError.NotAuthorised;
                        break;
                    case WireInternetConnectionErrorType.InvalidSettings:
                        internetStatus.ConnectionError = InternetConnectionError.InvalidSettings;
                        break;
                    case WireInternetConnectionErrorType.CannotOpenConnection:
                        internetStatus.ConnectionError = InternetConnectionError.CannotOpenConnection;
                        break;
                    case WireInternetConnectionErrorType.ServerNotResponding:
                        internetStatus.ConnectionError = InternetConnectionError.ServerNotResponding;
                        break;
                    case WireInternetConnectionErrorType.NoNetworkAvailable:
                        internetStatus.ConnectionError = InternetConnectionError.NoNetworkAvailable;
                        break;
                    case WireInternetConnectionErrorType.ConnectionDropped:
                        internetStatus.ConnectionError = InternetConnectionError.ConnectionDropped;
                        break;
                    case WireInternetConnectionErrorType.WaitingForPosition:
                        internetStatus.ConnectionError = InternetConnectionError.WaitingForPosition;
                        break;
                    default:
                        internetStatus.ConnectionError = InternetConnectionError.Unknown;
                        AssertFail("Unknown Internet Connection Error", "Received Connection Error: {0}", connectionError);
                        break;
                }

                // Bytes received and time connected are both 64-bit.
                internetStatus.BytesReceived = PacketFramer.GetInt64(data, ref frameIndex);
                internetStatus.TimeConnected = PacketFramer.GetInt64(data, ref frameIndex);

                return internetStatus;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Uses the same satellite-record reader as tracking state, so each SBAS entry has the same
        /// variable layout. A count of zero gives an empty array, not null.
        /// </summary>
        public static RTCStatusSBAS ToSBASStatus(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;

                // The count is one byte. The array is sized from it up front, and every slot is
                // filled by the loop.
                byte count = PacketFramer.GetByte(data, ref frameIndex);

                int index = 0;
                SatelliteDetails[] details = new SatelliteDetails[count];

                for (; index < count; index++)
                {
                    details[index] = ToSatelliteDetails(data, ref frameIndex);
                }

                return new RTCStatusSBAS(details);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The layout is a service byte, a status byte, an SVID byte, a 32-bit frequency, a 16-bit
        /// data rate and a double SNR. The service byte uses the same 0/8 numbering as the OmniSTAR
        /// settings.
        /// </summary>
        public static RTCStatusOmniSTAR ToOmniSTARStatus(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                RTCStatusOmniSTAR omniSTARStatus = new RTCStatusOmniSTAR();

                omniSTARStatus.Service = ToOmniSTARServiceType(data, ref frameIndex);

                byte status = PacketFramer.GetByte(data, ref frameIndex);

                // Unknown status bytes fall back to None.
                switch ((WireOmniSTARStatusType)status)
                {
                    case WireOmniSTARStatusType.None:
                        omniSTARStatus.Status = OmniSTARStatusType.None;
                        break;
                    case WireOmniSTARStatusType.Off:
                        omniSTARStatus.Status = OmniSTARStatusType.Off;
                        break;
                    case WireOmniSTARStatusType.Searching:
                        omniSTARStatus.Status = OmniSTARStatusType.Searching;
                        break;
                    case WireOmniSTARStatusType.Acquired:
                        omniSTARStatus.Status = OmniSTARStatusType.Acquired;
                        break;
                    default:
                        omniSTARStatus.Status = OmniSTARStatusType.None;
                        AssertFail("Unknown OmniSTARStatusType", "Received StatusType: {0}", status);
                        break;
                }

                // SVID here is a single raw byte, not the two-byte SVID record read by ToSVID.
                omniSTARStatus.SVID = PacketFramer.GetByte(data, ref frameIndex);

                omniSTARStatus.FrequencyHz = PacketFramer.GetUInt32(data, ref frameIndex);

                omniSTARStatus.DataRate = PacketFramer.GetUInt16(data, ref frameIndex);

                omniSTARStatus.SNR = PacketFramer.GetDouble(data, ref frameIndex);

                return omniSTARStatus;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Six fields are read from offset zero: three 64-bit integers, then three doubles for
        /// velocity X, Y and Z, in that order.
        /// </summary>
        public static RTCStatusITRFEpoch ToITRFEpochStatus(byte[] data)
        {
            CheckArgument(data);

            try
            {
                int frameIndex = 0;
                RTCStatusITRFEpoch itrfEpochStatus = new RTCStatusITRFEpoch();

                // In status packets these fields are 64-bit, unlike the byte/short layout in the
                // configuration settings.
                itrfEpochStatus.FrameFlag = PacketFramer.GetInt64(data, ref frameIndex);
                itrfEpochStatus.Epoch = PacketFramer.GetInt64(data, ref frameIndex);
                itrfEpochStatus.TectonicPlate = PacketFramer.GetInt64(data, ref frameIndex);
                itrfEpochStatus.VelocityX = PacketFramer.GetDouble(data, ref frameIndex);
                itrfEpochStatus.VelocityY = PacketFramer.GetDouble(data, ref frameIndex);
                itrfEpochStatus.VelocityZ = PacketFramer.GetDouble(data, ref frameIndex);
                
                return itrfEpochStatus;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Parses a counted list of subscription records, each made of a type byte and two 64-bit
        /// tick values. A count of zero gives an empty read-only collection, not null.
        /// </summary>
        public static RTXSubscriptionStatus ToRTXSubscriptionStatus(byte[] data)
        {
            CheckArgument(data);

            try
            {
                var frameIndex = 0;

                // The count is one byte; it also sets the list's starting capacity.
                var subscriptionCount = PacketFramer.GetByte(data, ref frameIndex);

                var subscriptionIndex = 0;
                var subscriptions = new List<RTCStatusRTXSubscription>(subscriptionCount);
                RTCStatusRTXSubscription subscription = null;

                for (; subscriptionIndex < subscriptionCount; subscriptionIndex++ )
                {
                    // Each record moves frameIndex by its fixed size, so the next record starts
                    // right after the previous expiry value.
                    subscription = ToRTXSubscriptionStatus(data, ref frameIndex);
                    subscriptions.Add(subscription);
                }
                // The list is wrapped read-only so the status object cannot be changed through it.
                var rtxCollection = new ReadOnlyCollection<RTCStatusRTXSubscription>(subscriptions);
                var status = new RTXSubscriptionStatus(rtxCollection);

                return status;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        #endregion

        #region Public Static Methods - Private Helpers for Parsing

        /// <summary>
        /// Reads a satellite id made of two single bytes: the number, then the constellation byte.
        /// An unknown constellation byte becomes Invalid with a warning, but the number is still
        /// kept in the SVID.
        /// </summary>
        private static SVID ToSVID(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                // The satellite number comes first and the constellation byte second.
                byte svidByte = PacketFramer.GetByte(data, ref frameIndex);
                byte gnssTypeByte = PacketFramer.GetByte(data, ref frameIndex);
                GNSSType gnssType = GNSSType.Invalid;

                switch ((WireGNSSType)gnssTypeByte)
                {
                    case WireGNSSType.Invalid:
                        gnssType = GNSSType.Invalid;
                        break;
                    case WireGNSSType.GPS:
                        gnssType = GNSSType.GPS;
                        break;
                    case WireGNSSType.SBAS:
                        gnssType = GNSSType.SBAS;
                        break;
                    case WireGNSSType.GLONASS:
                        gnssType = GNSSType.GLONASS;
                        break;
                    case WireGNSSType.Galileo:
                        gnssType = GNSSType.Galileo;
                        break;
                    case WireGNSSType.QZSS:
                        gnssType = GNSSType.QZSS;
                        break;
                    case WireGNSSType.BeiDou:
                        gnssType = GNSSType.BeiDou;
                        break;
                    case WireGNSSType.OmniSTAR:
                        gnssType = GNSSType.OmniSTAR;
                        break;
                    default:
                        gnssType = GNSSType.Invalid;
                        AssertFail("Unknown SVID System Type", "Received GNSSType: {0}", gnssTypeByte);
                        break;
                }

                return new SVID(svidByte, gnssType);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Reads the three week-time fields starting at frameIndex and leaves frameIndex just past
        /// them, so a caller such as ToPositionSolution can read the mode byte next.
        /// </summary>
        private static WeekTime ToWeekTime(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                // The arguments are read in order: a 16-bit value, a 32-bit value, then a 16-bit
                // value. Swapping argument positions changes which bytes go where.
                return new WeekTime(
                    PacketFramer.GetUInt16(data, ref frameIndex),
                    PacketFramer.GetUInt32(data, ref frameIndex),
                    PacketFramer.GetUInt16(data, ref frameIndex));
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Bits of the realtime-settings mask. Bit 0x0001 has no member, so a sender setting it
        /// would leave a leftover bit that is logged as unknown.
        /// </summary>
        [Flags]
        private enum RealtimeSettingsMask : ushort
        {
            RealtimeSettingsMask_None = 0x0000,
            /// <summary>
            /// Each section has its own bit so that several can be combined. The whole mask is sent
            /// as a 16-bit value in front of the source bytes.
            /// </summary>
            RealtimeSettingsMask_Internet = 0x0002,
            RealtimeSettingsMask_OmniSTAR = 0x0004,
            RealtimeSettingsMask_SBAS = 0x0008,
            RealtimeSettingsMask_ITRFEpoch = 0x0010,
        };

        /// <summary>
        /// The numbering of the augmentation engine byte. ToAugmentation has cases only up to RTK,
        /// so OmniSTAR and WARTK are read as Unknown.
        /// </summary>
        private enum WireAugmentationEngineType
        {
            None = 0,
            Unknown = 1,
            RTX = 2,
            SBAS = 3,
            RTK = 4,
            OmniSTAR = 5,
            WARTK = 6
        };

        /// <summary>
        /// Bit flags, not a sequence. ToAugmentation tests the literal values 0x01, 0x02 and 0x80
        /// rather than these members, so the two must be kept in step by hand.
        /// </summary>
        [Flags]
        private enum WireAugmentationFrequencyType
        {
            None = 0,
            L1 = 0x01,
            L2 = 0x02,
            Unknown = 0x80
        };

        private enum WireAugmentationOccupationType
        {
            None = 0,
            Unknown = 1,
            Static = 2,
            Kinematic = 3
        };

        /// <summary>
        /// The numbering of the augmentation RTX byte. It differs from WireRTXSubscriptionType from
        /// 3 onward, because xFill takes 3 here.
        /// </summary>
        private enum WireAugmentationRTXType
        {
            None = 0,
            CenterPointFastInit = 1,
            CenterPoint = 2,
            xFill = 3,
            RangePoint = 4,
            FieldPoint = 5,
            ViewPoint = 6,
            GVBS = 7
        };

        /// <summary>
        /// The numbering of the augmentation solution byte. 0 is Uncorrected rather than None, and
        /// 1 is Unknown.
        /// </summary>
        private enum WireAugmentationSolutionType
        {
            Uncorrected = 0,
            Unknown = 1,
            CodeCorrected = 2,
            CarrierFloat = 3,
            CarrierFixed = 4
        };

        /// <summary>
        /// The numbering of the augmentation source byte. OmniSTAR has no case in ToAugmentation,
        /// so 4 is read as Unknown.
        /// </summary>
        private enum WireAugmentationSourceType
        {
            None = 0,
            Unknown = 1,
            SBAS = 2,
            Internet = 3,
            OmniSTAR = 4
        };

        /// <summary>
        /// 0 is Unknown, so a zero byte is a normal value and logs nothing. Only 5 and above
        /// produce a warning.
        /// </summary>
        private enum WireConnectFailedReason
        {
            Unknown = 0,
            FailedToOpen = 1,
            FailedToConnect = 2,
            TimeoutOccurred = 3,
            BadUri = 4
        };

        /// <summary>
        /// Disconnect reasons start with Unknown at 0. ToReceiverDisconnect warns only for bytes
        /// above 4.
        /// </summary>
        private enum WireDisconnectedReason
        {
            Unknown = 0,
            Normal = 1,
            TimeoutOccurred = 2,
            ReceiverReset = 3,
            ReceiverPowerDown = 4
        };

        /// <summary>
        /// The constellation numbering used in the second byte of every SVID record. A byte above 7
        /// becomes Invalid with a warning.
        /// </summary>
        private enum WireGNSSType
        {
            Invalid = 0,
            GPS = 1,
            SBAS = 2,
            GLONASS = 3,
            Galileo = 4,
            QZSS = 5,
            BeiDou = 6,
            OmniSTAR = 7
        };

        /// <summary>
        /// The numbering of the connection-error byte in Internet status packets. Here 0 means no
        /// error, and anything above 7 becomes Unknown.
        /// </summary>
        private enum WireInternetConnectionErrorType
        {
            None = 0,
            NotAuthorised = 1,
            InvalidSettings = 2,
            CannotOpenConnection = 3,
            ServerNotResponding = 4,
            NoNetworkAvailable = 5,
            ConnectionDropped = 6,
            WaitingForPosition = 7
        };

        /// <summary>
        /// The numbering of the server-type byte, used by both the Internet settings and the
        /// Internet status parsers.
        /// </summary>
        private enum WireInternetServerType
        {
            None = 0,
            Direct = 1,
            NTRIP = 2,
            RTX = 3
        };

        /// <summary>
        /// Only two satellite values are defined. The settings parser treats every other byte as
        /// Custom.
        /// </summary>
        private enum WireOmniSTARSatelliteType
        {
            Auto = 0,
            Custom = 1
        };

        /// <summary>
        /// A sparse numbering: values 1 to 7 have no member and are treated as unknown.
        /// </summary>
        private enum WireOmniSTARServiceType
        {
            Off = 0,
            RTX = 8
        };

        /// <summary>
        /// The status numbering differs from the service numbering: here Off is 1, not 0, and 0 is
        /// None.
        /// </summary>
        private enum WireOmniSTARStatusType
        {
            None = 0,
            Off = 1,
            Searching = 2,
            Acquired = 3
        };

        /// <summary>
        /// The wire numbering for the position-rate byte in configuration packets. The values are
        /// indices, not hertz: TenHz is sent as 4.
        /// </summary>
        private enum WirePositionFrequencyType
        {
            None = 0,
            OneHz = 1,
            TwoHz = 2,
            FiveHz = 3,
            TenHz = 4
        };

        /// <summary>
        /// The subscription-type numbering, read by ToRTXSubscriptionType. It has no xFill entry,
        /// so RangePoint is 3.
        /// </summary>
        private enum WireRTXSubscriptionType
        {
            None = 0,
            CenterPointFastInit = 1,
            CenterPoint = 2,
            RangePoint = 3,
            FieldPoint = 4,
            ViewPoint = 5
        };

        /// <summary>
        /// The band numbering for band-details entries. Bytes of 15 and above become None with a
        /// warning.
        /// </summary>
        private enum WireSVBandType
        {
            None = 0,
            L1 = 1,
            L2 = 2,
            L5 = 3,
            G1 = 4,
            G2 = 5,
            G3 = 6,
            E1 = 7,
            E5A = 8,
            E5B = 9,
            E5AB = 10,
            E6 = 11,
            B1 = 12,
            B2 = 13,
            B3 = 14
        };

        /// <summary>
        /// The numbering of the operation-type byte at the start of both operation packets.
        /// </summary>
        private enum WireReceiverOperationType
        {
            None = 0,
            InstallOption = 1,
            Reset = 2,
            PowerDown = 3
        };

        /// <summary>
        /// Reads a 32-bit count, then that many band entries, and keys each entry by its band type.
        /// The resulting dictionary belongs to the SatelliteDetails built from it.
        /// </summary>
        private static Dictionary<SVBandType, SVBandDetails> ToBandDetails(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                Dictionary<SVBandType, SVBandDetails> bandDetails = new Dictionary<SVBandType, SVBandDetails>();
                // Unlike the other counts in this converter, the band count is a 32-bit integer.
                int bandDetailsCount = PacketFramer.GetInt32(data, ref frameIndex);

                // A zero count returns an empty dictionary, not null, so callers can enumerate it
                // without a check.
                if (0 == bandDetailsCount)
                {
                    // no band details, empty dictionary return
                    return bandDetails;
                }

                int index = 0;
                KeyValuePair<SVBandType, SVBandDetails>? bandDetailsEntry = null;

                // A negative count fails the loop test straight away, so it also returns an empty
                // dictionary.
                for (; index < bandDetailsCount; index++)
                {
                    bandDetailsEntry = ToBandDetailsEntry(data, ref frameIndex);
                    // Dictionary.Add throws on a repeated band type. That includes several unknown
                    // bytes, which all map to None.
                    bandDetails.Add(bandDetailsEntry.Value.Key, bandDetailsEntry.Value.Value);
                }

                return bandDetails;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The layout is a band byte, a double, then two booleans. The double and the booleans are
        /// read even when the band byte is unknown, so the index stays aligned.
        /// </summary>
        private static KeyValuePair<SVBandType, SVBandDetails>? ToBandDetailsEntry(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                byte bandTypeByte = PacketFramer.GetByte(data, ref frameIndex);
                SVBandType bandType = SVBandType.None;

                switch ((WireSVBandType)bandTypeByte)
                {
                    case WireSVBandType.None:
                        bandType = SVBandType.None;
                        break;
                    case WireSVBandType.L1:
                        bandType = SVBandType.L1;
                        break;
                    case WireSVBandType.L2:
                        bandType = SVBandType.L2;
                        break;
                    case WireSVBandType.L5:
                        bandType = SVBandType.L5;
                        break;
                    case WireSVBandType.G1:
                        bandType = SVBandType.G1;
                        break;
                    case WireSVBandType.G2:
                        bandType = SVBandType.G2;
                        break;
                    case WireSVBandType.G3:
                        bandType = SVBandType.G3;
                        break;
                    case WireSVBandType.E1:
                        bandType = SVBandType.E1;
                        break;
                    case WireSVBandType.E5A:
                        bandType = SVBandType.E5A;
                        break;
                    case WireSVBandType.E5B:
                        bandType = SVBandType.E5B;
                        break;
                    case WireSVBandType.E5AB:
                        bandType = SVBandType.E5AB;
                        break;
                    case WireSVBandType.E6:
                        bandType = SVBandType.E6;
                        break;
                    case WireSVBandType.B1:
                        bandType = SVBandType.B1;
                        break;
                    case WireSVBandType.B2:
                        bandType = SVBandType.B2;
                        break;
                    case WireSVBandType.B3:
                        bandType = SVBandType.B3;
                        break;
                    default:
                        bandType = SVBandType.None;
                        AssertFail("Unknown SVBandType", "Received SVBandType: {0}", bandTypeByte);
                        break;
                }

                // Constructor arguments are evaluated left to right, so the double comes before
                // the two booleans on the wire.
                SVBandDetails bandDetails = new SVBandDetails(
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetBool(data, ref frameIndex),
                    PacketFramer.GetBool(data, ref frameIndex)
                    );

                return new KeyValuePair<SVBandType, SVBandDetails>(bandType, bandDetails);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// One satellite record, used by both the tracking-state and the SBAS-status parsers, so
        /// any change to its layout changes both packets.
        /// </summary>
        private static SatelliteDetails ToSatelliteDetails(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                // C# evaluates the constructor arguments left to right before the object
                // initializer runs. So the wire order is SVID, then band details, then elevation,
                // azimuth and the four flags, and these must not be reordered.
                return new SatelliteDetails(ToSVID(data, ref frameIndex), ToBandDetails(data, ref frameIndex))
                {
                    Elevation = PacketFramer.GetDouble(data, ref frameIndex),
                    Azimuth = PacketFramer.GetDouble(data, ref frameIndex),
                    IsTracked = PacketFramer.GetBool(data, ref frameIndex),
                    IsDisabled = PacketFramer.GetBool(data, ref frameIndex),
                    IsUnhealthy = PacketFramer.GetBool(data, ref frameIndex),
                    IsUsed = PacketFramer.GetBool(data, ref frameIndex)
                };
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Each SVID is read as two single-byte reads, so a count of n spans 1 + 2n bytes. Example:
        /// a count of 3 reads 7 bytes.
        /// </summary>
        private static ReadOnlyCollection<SVID> ToSVIDArray(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                // The count is one byte, so at most 255 SVIDs follow.
                int svidCount = PacketFramer.GetByte(data, ref frameIndex);

                // A zero count returns null rather than an empty collection, so Satellites can be
                // null even when its flag was set.
                if (0 == svidCount)
                {
                    return null;
                }

                List<SVID> svidList = new List<SVID>(svidCount);
                int index = 0;

                for (; index < svidCount; index++)
                {
                    svidList.Add(ToSVID(data, ref frameIndex));
                }

                // The list is copied to an array and wrapped read-only, so callers cannot add or
                // remove SVIDs through the returned collection.
                return new ReadOnlyCollection<SVID>(svidList.ToArray());
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Used only for the PositionValid block of a position solution. The three doubles come
        /// before the boolean.
        /// </summary>
        private static Position3D ToPosition(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                // Three doubles and then a boolean, read in argument order.
                return new Position3D(
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetBool(data, ref frameIndex)
                );
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Shared by the 2D velocity and CEA blocks, both of which are two doubles read in argument
        /// order.
        /// </summary>
        private static Axis2D ToAxis2D(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                return new Axis2D(
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex)
                );
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Used for the 3D velocity block: three doubles read in argument order.
        /// </summary>
        private static Axis3D ToAxis3D(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                return new Axis3D(
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex)
                );
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Two doubles read in the constructor's argument order, for the heading block.
        /// </summary>
        private static Heading ToHeading(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                return new Heading(
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex)
                );
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Four doubles read in argument order. In a solution this block comes before CEA.
        /// </summary>
        private static DOPInfo ToDOPInfo(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                return new DOPInfo(
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex),
                    PacketFramer.GetDouble(data, ref frameIndex)
                );
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Parses the augmentation block. Six bytes are read first, then five values are mapped. An
        /// unknown value falls back to Unknown with a warning, except for frequency, which is
        /// decoded bit by bit and never produces a warning.
        /// </summary>
        private static Augmentation ToAugmentation(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                // All five raw bytes and the RTX type byte are read before any mapping, because
                // the mapping switches do not move the frame index. The byte order on the wire is
                // solution, engine, source, occupation, frequency, then RTX type.
                byte solutionByte = PacketFramer.GetByte(data, ref frameIndex);
                byte engineByte = PacketFramer.GetByte(data, ref frameIndex);
                byte sourceByte = PacketFramer.GetByte(data, ref frameIndex);
                byte occupationByte = PacketFramer.GetByte(data, ref frameIndex);
                byte frequencyByte = PacketFramer.GetByte(data, ref frameIndex);

                // The RTX byte is read and mapped in a single call, unlike the five bytes before
                // it, which are mapped below.
                Augmentation.RTXType rtxType = ToAugmentationRTXType(data, ref frameIndex);

                Augmentation.SolutionType solutionType = Augmentation.SolutionType.Uncorrected;
                Augmentation.EngineType engineType = Augmentation.EngineType.None;
                Augmentation.SourceType type = Augmentation.SourceType.None;
                Augmentation.OccupationType occupationType = Augmentation.OccupationType.None;
                Augmentation.FrequencyType frequencyType = Augmentation.FrequencyType.None;

                switch ((WireAugmentationSolutionType)solutionByte)
                {
                    case WireAugmentationSolutionType.Uncorrected:
                        solutionType = Augmentation.SolutionType.Uncorrected;
                        break;

                    case WireAugmentationSolutionType.Unknown:
                        solutionType = Augmentation.SolutionType.Unknown;
                        break;

                    case WireAugmentationSolutionType.CodeCorrected:
                        solutionType = Augmentation.SolutionType.CodeCorrected;
                        break;

                    case WireAugmentationSolutionType.CarrierFloat:
                        solutionType = Augmentation.SolutionType.CarrierFloat;
                        break;

                    case WireAugmentationSolutionType.CarrierFixed:
                        solutionType = Augmentation.SolutionType.CarrierFixed;
                        break;

                    default:
                        solutionType = Augmentation.SolutionType.Unknown;
                        AssertFail("Unknown Augmentation SolutionType", "Received SolutionType: {0}", solutionByte);
                        break;
                }

                // Wire engine values 5 and 6 have no case here, so they map to Unknown with a
                // warning.
                switch ((WireAugmentationEngineType)engineByte)
                {
                    case WireAugmentationEngineType.None:
                        engineType = Augmentation.EngineType.None;
                        break;

                    case WireAugmentationEngineType.Unknown:
                        engineType = Augmentation.EngineType.Unknown;
                        break;

                    case WireAugmentationEngineType.RTX:
                        engineType = Augmentation.EngineType.RTX;
                        break;

                    case WireAugmentationEngineType.SBAS:
                        engineType = Augmentation.EngineType.SBAS;
                        break;

                    case WireAugmentationEngineType.RTK:
                        engineType = Augmentation.EngineType.RTK;
                        break;

                    default:
                        engineType = Augmentation.EngineType.Unknown;
                        AssertFail("Unknown Augmentation EngineType", "Received Augmentation EngineType: {0}", engineByte);
                        break;
                }

                // Wire source value 4 has no case here and maps to Unknown.
                switch ((WireAugmentationSourceType)sourceByte)
                {
                    case WireAugmentationSourceType.None:
                        type = Augmentation.SourceType.None;
                        break;

                    case WireAugmentationSourceType.Unknown:
                        type = Augmentation.SourceType.Unknown;
                        break;

                    case WireAugmentationSourceType.SBAS:
                        type = Augmentation.SourceType.SBAS;
                        break;

                    case WireAugmentationSourceType.Internet:
                        type = Augmentation.SourceType.Internet;
                        break;

                    default:
                        type = Augmentation.SourceType.Unknown;
                        AssertFail("Unknown Augmentation Source Type", "Received Augmentation Source Type: {0}", sourceByte);
                        break;
                }

                switch ((WireAugmentationOccupationType)occupationByte)
                {
                    case WireAugmentationOccupationType.None:
                        occupationType = Augmentation.OccupationType.None;
                        break;

                    case WireAugmentationOccupationType.Unknown:
                        occupationType = Augmentation.OccupationType.Unknown;
                        break;

                    case WireAugmentationOccupationType.Static:
                        occupationType = Augmentation.OccupationType.Static;
                        break;

                    case WireAugmentationOccupationType.Kinematic:
                        occupationType = Augmentation.OccupationType.Kinematic;
                        break;

                    default:
                        occupationType = Augmentation.OccupationType.Unknown;
                        AssertFail("Unknown Augmentation occupation type", "Received Augmentation Occupation Type: {0}", occupationByte);
                        break;
                }

                {
                    // Example: byte 0x03 gives L1 and L2, and 0x00 gives None. 0x04 sets no known
                    // bit, so it also gives None, with no warning.
                    frequencyType = Augmentation.FrequencyType.None;

                    // The frequency byte is a bit set. L1 and L2 can both be present and combine.
                    if (0x01 == (frequencyByte & 0x01))
                    {
                        frequencyType |= Augmentation.FrequencyType.L1;
                    }

                    if (0x02 == (frequencyByte & 0x02))
                    {
                        frequencyType |= Augmentation.FrequencyType.L2;
                    }

                    // The unknown bit overrides whatever L1/L2 bits were set. Example: 0x83 gives
                    // Unknown, not L1|L2|Unknown.
                    if (0x80 == (frequencyByte & 0x80))
                    {
                        frequencyType = Augmentation.FrequencyType.Unknown;
                    }
                }

                Augmentation augmentation = new Augmentation(solutionType, engineType, type, occupationType, frequencyType, rtxType);

                return augmentation;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Maps one augmentation RTX byte. Each case returns directly, and an unknown byte returns
        /// None after a warning.
        /// </summary>
        private static Augmentation.RTXType ToAugmentationRTXType(byte[] data, ref int frameIndex)
        {
            try
            {
                byte dataByte = PacketFramer.GetByte(data, ref frameIndex);

                // Unknown RTX bytes are logged and treated as None.
                switch ((WireAugmentationRTXType)dataByte)
                {
                    case WireAugmentationRTXType.None:
                        return Augmentation.RTXType.None;
                    case WireAugmentationRTXType.CenterPointFastInit:
                        return Augmentation.RTXType.CenterPointFastInit;
                    case WireAugmentationRTXType.CenterPoint:
                        return Augmentation.RTXType.CenterPoint;
                    case WireAugmentationRTXType.xFill:
                        return Augmentation.RTXType.xFill;
                    case WireAugmentationRTXType.RangePoint:
                        return Augmentation.RTXType.RangePoint;
                    case WireAugmentationRTXType.FieldPoint:
                        return Augmentation.RTXType.FieldPoint;
                    case WireAugmentationRTXType.ViewPoint:
                        return Augmentation.RTXType.ViewPoint;
                    case WireAugmentationRTXType.GVBS:
                        return Augmentation.RTXType.GVBS;
                    default:
                        AssertFail("Unknown augmentation RTX type", "Received augmentation RTX type: {0}", dataByte);
                        return Augmentation.RTXType.None;
                }
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Maps one subscription-type byte. Each case returns directly, and an unknown byte returns
        /// None after a warning.
        /// </summary>
        private static RTXSubscriptionType ToRTXSubscriptionType(byte[] data, ref int frameIndex)
        {
            try
            {
                var dataByte = PacketFramer.GetByte(data, ref frameIndex);

                // The subscription numbering differs from the augmentation RTX numbering. For
                // example, RangePoint is 3 here but 4 there.
                switch ((WireRTXSubscriptionType)dataByte)
                {
                    case WireRTXSubscriptionType.None:
                        return RTXSubscriptionType.None;
                    case WireRTXSubscriptionType.CenterPointFastInit:
                        return RTXSubscriptionType.CenterPointFastInit;
                    case WireRTXSubscriptionType.CenterPoint:
                        return RTXSubscriptionType.CenterPoint;
                    case WireRTXSubscriptionType.RangePoint:
                        return RTXSubscriptionType.RangePoint;
                    case WireRTXSubscriptionType.FieldPoint:
                        return RTXSubscriptionType.FieldPoint;
                    case WireRTXSubscriptionType.ViewPoint:
                        return RTXSubscriptionType.ViewPoint;
                    default:
                        AssertFail("Unknown RTX Type", "Received RTX Type: {0}", dataByte);
                        return RTXSubscriptionType.None;
                }
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// The layout is a type byte, start ticks, then expiry ticks. A tick value outside
        /// DateTime's range makes the constructor throw ArgumentOutOfRangeException, which is
        /// logged and rethrown.
        /// </summary>
        private static RTCStatusRTXSubscription ToRTXSubscriptionStatus(byte[] data, ref int frameIndex)
        {
            CheckArgument(data);

            try
            {
                var type = ToRTXSubscriptionType(data, ref frameIndex);
                // Both times are raw DateTime tick counts. Their DateTimeKind is Unspecified.
                var start = new DateTime(PacketFramer.GetInt64(data, ref frameIndex));
                var expiry = new DateTime(PacketFramer.GetInt64(data, ref frameIndex));

                var status = new RTCStatusRTXSubscription(type, start, expiry);

                return status;
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }


        /// <summary>
        /// All public packet builders end here, so the id goes out as a 16-bit value whichever enum
        /// it came from.
        /// </summary>
        private static byte[] ToPacket(ushort id, byte[] data)
        {
            try
            {
                // CreatePacket receives data as it was given, including null for id-only packets.
                return PacketFramer.CreatePacket(id, data);
            }
            catch (Exception exc)
            {
                Log.Instance(typeof(PacketConverter)).Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Any parser given an empty payload throws ArgumentException before reading, so a packet
        /// with no body never reaches a switch default.
        /// </summary>
        private static void CheckArgument(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data is null");
            }

            if (data.Length == 0)
            {
                throw new ArgumentException("data is zero length");
            }
        }

        /// <summary>
        /// Used for request objects before any field is dereferenced.
        /// </summary>
        private static void CheckArgument(Object dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject is null");
            }
        }

        private static void CheckArguments(Stream stream, byte[] data)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream is null");
            }

            if (data == null)
            {
                throw new ArgumentNullException("data is null");
            }

            if (data.Length == 0)
            {
                throw new ArgumentException("data is zero length");
            }
        }

        /// <summary>
        /// Used by the RTCSettings writer. The stream is checked before the object, so when both
        /// are null the stream error is the one reported.
        /// </summary>
        private static void CheckArguments(Stream stream, Object dataObject)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream is null");
            }
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject is null");
            }
        }

        #endregion

        #region Assertions

        /// <summary>
        /// This never throws; a false condition only logs a warning. The message is formatted only
        /// on failure, with the invariant culture so numbers log the same on every machine.
        /// </summary>
        private static void Assert(bool condition, string title, string messageFormat, params object[] arguments)
        {
            string message = string.Empty;

            if (!condition)
            {
                message = string.Format(CultureInfo.InvariantCulture, messageFormat, arguments);

                // The title and message are joined with " - ", for example "Unknown RTCSourceType
                // - Received unknown source type 9".
                Log.Instance(typeof(PacketConverter)).Warn(title + " - " + message);
            }
        }

        /// <summary>
        /// Used in switch defaults, so a value outside the known set is logged but the packet is
        /// still accepted.
        /// </summary>
        private static void AssertFail(string title, string messageFormat, params object[] arguments)
        {
            // Passing false means every call logs. The arguments are passed on unchanged as the
            // format arguments.
            Assert(false, title, messageFormat, arguments);
        }

        #endregion
    }
}
