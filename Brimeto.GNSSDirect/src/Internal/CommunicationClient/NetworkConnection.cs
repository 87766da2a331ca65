/*
 * Holds one TCP stream to the server. Writes can come from any thread under a lock, and a
 * background reader thread passes each received byte to DataReceived. The reader polls with a
 * one-second wait: a wait with nothing to read reports Idle once, and the next data reports
 * NotIdle before its bytes go out. Close sets _closing before closing the client, so the reader
 * thread, woken by the failure, treats that end as expected.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Brimeto.GNSSDirect.Internal.CommunicationClient
{
    /// <summary>
    /// A TCP connection to the server at a tcp://host:port/ location. The constructor connects;
    /// Open starts a background thread that raises DataReceived for each byte received,
    /// IdleStatusChanged when a quiet spell of about a second starts or ends, and EndOfConnection
    /// once when the stream ends (unexpected unless Close ended it).
    /// </summary>
    internal sealed class NetworkConnection : IDisposable
    {
        /// <summary>
        /// The Poll wait in Receive: 1000000 microseconds is one second of silence before the link
        /// counts as idle.
        /// </summary>
        private const int _idleIntervalMicroseconds = 1000000;

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _sendLock = new object();
        /// <summary>
        /// volatile because Close writes it on the caller's thread and Receive reads it on the
        /// reader thread.
        /// </summary>
        private volatile bool _closing;

        public event Action<byte> DataReceived;
        public event Action<IdleStatus> IdleStatusChanged;
        public event Action<bool> EndOfConnection;

        public NetworkConnection(Uri serverLocation)
        {
            _client = new TcpClient(serverLocation.Host, serverLocation.Port);
            _stream = _client.GetStream();
        }

        public void Open()
        {
            new Thread(Receive) { IsBackground = true, Name = "NetworkConnection" }.Start();
        }

        public void SendData(byte[] data)
        {
            // Keeps packets sent from different threads from being interleaved in the stream.
            lock (_sendLock)
            {
                _stream.Write(data, 0, data.Length);
            }
        }

        public void Close()
        {
            _closing = true;
            _client.Close();
        }

        public void Dispose()
        {
            Close();
        }

        private void Receive()
        {
            byte[] buffer = new byte[4096];
            IdleStatus status = IdleStatus.NotIdle;
            try
            {
                while (true)
                {
                    // Poll also returns true when the peer has closed, so a closed stream reaches
                    // Read and yields 0 instead of looping as idle.
                    if (_client.Client.Poll(_idleIntervalMicroseconds, SelectMode.SelectRead) == false)
                    {
                        if (status != IdleStatus.Idle)
                        {
                            status = IdleStatus.Idle;
                            Raise(IdleStatusChanged, status);
                        }
                        continue;
                    }

                    int count = _stream.Read(buffer, 0, buffer.Length);
                    // A count of 0 means the remote side shut the stream.
                    if (count == 0)
                    {
                        break;
                    }
                    if (status == IdleStatus.Idle)
                    {
                        status = IdleStatus.NotIdle;
                        Raise(IdleStatusChanged, status);
                    }
                    for (int index = 0; index < count; index++)
                    {
                        Raise(DataReceived, buffer[index]);
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure that Close caused is expected, so only other failures are logged.
                if (!_closing)
                {
                    Log.Instance(this).Debug("Connection read failed: " + exception.Message);
                }
            }
            // Raised after a normal end and after a failure alike; the flag is true unless Close
            // started the shutdown.
            Raise(EndOfConnection, !_closing);
        }

        private static void Raise<T>(Action<T> handler, T value)
        {
            if (handler != null)
            {
                handler(value);
            }
        }
    }
}
