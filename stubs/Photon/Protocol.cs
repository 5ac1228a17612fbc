// Stand-in of the Photon wire protocol: length-prefixed TCP frames, each one encoded object[] whose first value is the
// frame kind; shared by the PhotonPeer replacement and the game server stand-in (stubs/HobServer).
using System;
using System.Collections.Generic;
using System.IO;

namespace ExitGames.Client.Photon
{
    public static class Protocol
    {
        // kConnect: appName, customData. kConnected. kRequest: code, parameters.
        // kResponse: code, returnCode, debugMessage, parameters. kEvent: code, parameters. kDisconnect (server logic).
        public const byte kConnect = 0;
        public const byte kConnected = 1;
        public const byte kRequest = 2;
        public const byte kResponse = 3;
        public const byte kEvent = 4;
        public const byte kDisconnect = 5;

        public static void Send(Stream stream, byte kind, params object[] values)
        {
            var body = new MemoryStream();
            var writer = new BinaryWriter(body);
            writer.Write(0);
            var frame = new object[values.Length + 1];
            frame[0] = kind;
            values.CopyTo(frame, 1);
            Write(writer, frame);
            writer.Flush();
            var bytes = body.ToArray();
            BitConverter.GetBytes(bytes.Length - 4).CopyTo(bytes, 0);
            lock (stream)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public static object[] Receive(Stream stream)
        {
            var head = new byte[4];
            stream.ReadExactly(head, 0, 4);
            var body = new byte[BitConverter.ToInt32(head, 0)];
            stream.ReadExactly(body, 0, body.Length);
            return (object[])Read(new BinaryReader(new MemoryStream(body)));
        }

        public static void Write(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write((byte)0); break;
                case bool v: w.Write((byte)1); w.Write(v); break;
                case byte v: w.Write((byte)2); w.Write(v); break;
                case short v: w.Write((byte)3); w.Write(v); break;
                case int v: w.Write((byte)4); w.Write(v); break;
                case long v: w.Write((byte)5); w.Write(v); break;
                case float v: w.Write((byte)6); w.Write(v); break;
                case double v: w.Write((byte)7); w.Write(v); break;
                case string v: w.Write((byte)8); w.Write(v); break;
                case object[] v:
                    w.Write((byte)9);
                    w.Write(v.Length);
                    foreach (var item in v)
                        Write(w, item);
                    break;
                case Dictionary<byte, object> v:
                    w.Write((byte)10);
                    w.Write(v.Count);
                    foreach (var pair in v)
                    {
                        w.Write(pair.Key);
                        Write(w, pair.Value);
                    }
                    break;
                // Values other than these eleven kinds throw here, such as a Hashtable or an
                // int[], which Photon's serializer can send.
                default: throw new NotSupportedException("Photon stand-in cannot send " + value.GetType());
            }
        }

        public static object Read(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case 1: return r.ReadBoolean();
                case 2: return r.ReadByte();
                case 3: return r.ReadInt16();
                case 4: return r.ReadInt32();
                case 5: return r.ReadInt64();
                case 6: return r.ReadSingle();
                case 7: return r.ReadDouble();
                case 8: return r.ReadString();
                case 9:
                    var array = new object[r.ReadInt32()];
                    for (var i = 0; i < array.Length; i++)
                        array[i] = Read(r);
                    return array;
                case 10:
                    var count = r.ReadInt32();
                    var dictionary = new Dictionary<byte, object>(count);
                    for (var i = 0; i < count; i++)
                        dictionary[r.ReadByte()] = Read(r);
                    return dictionary;
                default: return null;
            }
        }
    }
}
