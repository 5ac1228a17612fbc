// Stand-in of the Photon client library's PhotonPeer: TCP to the game server stand-in (stubs/HobServer).
// HOB_SERVER (host:port), when set, replaces the address passed to Connect. The network is read on a background
// thread; the listener is called only inside Service(), on the caller's thread.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly IPhotonPeerListener _listener;
        private readonly Queue<Action> _queue = new Queue<Action>();
        private TcpClient _client;
        private int _connection;

        /// <summary>
        /// The protocol argument is ignored and TCP is always used, where Photon's PhotonPeer
        /// connects over the protocol it is given.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
        {
            _listener = listener;
        }

        public PeerStateValue PeerState { get; private set; }

        public int DisconnectTimeout { get; set; }

        public bool Connect(string serverAddress, string applicationName, object customData)
        {
            if (PeerState == PeerStateValue.Connecting || PeerState == PeerStateValue.Connected)
                return false;

            var address = Environment.GetEnvironmentVariable("HOB_SERVER");
            if (string.IsNullOrEmpty(address))
                address = serverAddress;

            var connection = ++_connection;
            var client = _client = new TcpClient();
            PeerState = PeerStateValue.Connecting;
            new Thread(() => Run(connection, client, address, applicationName, customData)) { IsBackground = true }.Start();
            return true;
        }

        public void Disconnect()
        {
            if (PeerState == PeerStateValue.Disconnected || PeerState == PeerStateValue.Disconnecting)
                return;

            PeerState = PeerStateValue.Disconnecting;
            _client.Close();
            Post(++_connection, () => Closed(StatusCode.Disconnect));
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (PeerState != PeerStateValue.Connected)
                return false;

            try
            {
                // Writes to the socket at once and ignores sendReliable, where Photon queues the
                // operation until Service or SendOutgoingCommands sends it.
                Protocol.Send(_client.GetStream(), Protocol.kRequest, customOpCode, customOpParameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Only runs the callbacks that the reader thread queued, since OpCustom already sent
        /// everything; Photon's Service also sends the queued outgoing operations.
        /// </summary>
        public void Service()
        {
            while (true)
            {
                Action callback;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                        return;
                    callback = _queue.Dequeue();
                }
                callback();
            }
        }

        private void Post(int connection, Action callback)
        {
            lock (_queue)
            {
                _queue.Enqueue(() =>
                {
                    if (connection == _connection)
                        callback();
                });
            }
        }

        private void Closed(params StatusCode[] codes)
        {
            PeerState = PeerStateValue.Disconnected;
            foreach (var code in codes)
                _listener.OnStatusChanged(code);
        }

        private void Run(int connection, TcpClient client, string address, string applicationName, object customData)
        {
            var connected = false;
            try
            {
                var colon = address.LastIndexOf(':');
                client.Connect(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
                var stream = client.GetStream();
                Protocol.Send(stream, Protocol.kConnect, applicationName, customData);

                while (true)
                {
                    var frame = Protocol.Receive(stream);
                    switch ((byte)frame[0])
                    {
                        case Protocol.kConnected:
                            connected = true;
                            Post(connection, () =>
                            {
                                PeerState = PeerStateValue.Connected;
                                _listener.OnStatusChanged(StatusCode.Connect);
                            });
                            break;
                        case Protocol.kResponse:
                            var response = new OperationResponse
                            {
                                OperationCode = (byte)frame[1],
                                ReturnCode = (short)frame[2],
                                DebugMessage = (string)frame[3],
                                Parameters = (Dictionary<byte, object>)frame[4]
                            };
                            Post(connection, () => _listener.OnOperationResponse(response));
                            break;
                        case Protocol.kEvent:
                            var data = new EventData { Code = (byte)frame[1], Parameters = (Dictionary<byte, object>)frame[2] };
                            Post(connection, () => _listener.OnEvent(data));
                            break;
                        case Protocol.kDisconnect:
                            client.Close();
                            Post(connection, () => Closed(StatusCode.DisconnectByServerLogic));
                            return;
                    }
                }
            }
            catch (Exception)
            {
                client.Close();
                if (connected)
                {
                    // As Photon over UDP: a lost server is noticed only after DisconnectTimeout (ms) without answer.
                    Thread.Sleep(DisconnectTimeout);
                    Post(connection, () => Closed(StatusCode.TimeoutDisconnect));
                }
                else
                    Post(connection, () => Closed(StatusCode.ExceptionOnConnect, StatusCode.Disconnect));
            }
        }
    }
}
