/*
 * A List that serializes through ISerializable as a single array under the key "1". The
 * deserialization constructor appends that array back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyroLio.Data.Serialization {
    [Serializable]
    public class SerializableList<T> : List<T>, ISerializable {
        public SerializableList(SerializationInfo info, StreamingContext context) {
            AddRange((T[])info.GetValue("1", typeof(T[])));
        }

        public SerializableList() { }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("1", ToArray());
        }
    }
}
