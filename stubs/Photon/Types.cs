// Stand-in of the Photon client library (ExitGames.Client.Photon): the listener interface and the value types HOB uses.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }

    public enum StatusCode
    {
        ExceptionOnConnect,
        Connect,
        Disconnect,
        TimeoutDisconnect,
        DisconnectByServerUserLimit,
        DisconnectByServerLogic
    }

    public enum PeerStateValue
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }

    /// <summary>
    /// Only Udp exists here; Photon's ConnectionProtocol also has Tcp and WebSocket members.
    /// </summary>
    public enum ConnectionProtocol
    {
        Udp
    }

    public enum DebugLevel
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL
    }
}
