// Stand-in of the HOB game server: the connections. Loopback TCP in the Photon stand-in's frames (stubs/Photon);
// one thread per connection, every request handled under one lock, answered with ReturnCode kSuccessResult.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using HOB;
using HOB.Net;
using HOB.Net.Messages;
using HOB.Net.Messages.Connect;
using HOB.Net.Messages.Login;

namespace HobServer
{
    public partial class Server : IDisposable
    {
        private class Connection
        {
            public TcpClient Client;
            public Stream Stream;
            public string PersonId;
            public string CheckedEmail;
        }

        private readonly object _sync = new object();
        private readonly List<Connection> _connections = new List<Connection>();
        private readonly TcpListener _listener;

        private Server(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get; }

        // Port 0 takes a free port; Port tells which.
        public static Server Start(int port)
        {
            return new Server(port);
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_sync)
            {
                foreach (var connection in _connections)
                    connection.Client.Close();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var connection = new Connection { Client = _listener.AcceptTcpClient() };
                    connection.Stream = connection.Client.GetStream();
                    lock (_sync)
                        _connections.Add(connection);
                    new Thread(() => Serve(connection)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Serve(Connection connection)
        {
            try
            {
                while (true)
                {
                    var frame = Protocol.Receive(connection.Stream);
                    lock (_sync)
                    {
                        if ((byte)frame[0] == Protocol.kConnect)
                        {
                            Bind(connection, TransferObject.Deserialize<ConnectMessage>((Dictionary<byte, object>)frame[2]).PersonId);
                            Protocol.Send(connection.Stream, Protocol.kConnected);
                            Console.WriteLine("Connect " + connection.PersonId);
                        }
                        else if ((byte)frame[0] == Protocol.kRequest)
                        {
                            Handle(connection, (byte)frame[1], (Dictionary<byte, object>)frame[2]);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (_sync)
                _connections.Remove(connection);
            connection.Client.Close();
        }

        private void Handle(Connection connection, byte code, Dictionary<byte, object> parameters)
        {
            NetworkMessage request = null;
            NetworkMessage answer;
            try
            {
                request = NetworkMessage.Deserialize(parameters) ?? new NetworkMessage();
                answer = Answer(connection, request);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                answer = new FaultMessage { Code = ErrorCode.OperationFault };
            }
            answer.Id = request?.Id;
            Console.WriteLine((OperationCode)code + " " + connection.PersonId + " -> " + answer.GetType().Name +
                (request is LoginMessage login ? " device token " + login.DeviceToken : ""));
            Protocol.Send(connection.Stream, Protocol.kResponse, code, HobAppPeer.kSuccessResult, null, TransferObject.Serialize(answer));
        }

        // A second connection of the same person ends the older one (the client's double login).
        private void Bind(Connection connection, string personId)
        {
            foreach (var other in _connections)
            {
                if (other != connection && personId != null && other.PersonId == personId)
                {
                    other.PersonId = null;
                    Send(other, Protocol.kDisconnect);
                }
            }
            connection.PersonId = personId;
        }

        private void Push(string personId, EventCode code, NetworkMessage message = null)
        {
            foreach (var connection in _connections)
            {
                if (personId != null && connection.PersonId == personId)
                    Send(connection, Protocol.kEvent, (byte)code, TransferObject.Serialize(message ?? new NetworkMessage()));
            }
        }

        private static void Send(Connection connection, byte kind, params object[] values)
        {
            try
            {
                Protocol.Send(connection.Stream, kind, values);
            }
            catch (Exception)
            {
            }
        }
    }
}
