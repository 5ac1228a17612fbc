/*
 * Base message that starts with a fresh GUID id. Deserialize rebuilds the concrete type named
 * under key 255.
 */
using System;
using System.Collections.Generic;

namespace HOB.Net.Messages
{
    public class NetworkMessage : TransferObject
    {
        public const byte kTypeKey = 255;

        [Field(0)]
        public string Id = Guid.NewGuid().ToString();

        public static NetworkMessage Deserialize(Dictionary<byte, object> parameters)
        {
            if (!parameters.TryGetValue(kTypeKey, out var typeName))
                return null;

            // Resolves the full name in this assembly only, then fills the fields as
            // TransferObject.Deserialize does.
            return (NetworkMessage)Deserialize(typeof(NetworkMessage).Assembly.GetType((string)typeName), parameters);
        }
    }
}
