/*
 * A HashSet that serializes itself through ISerializable by storing its items as one array under
 * the key "1". The deserialization constructor rebuilds the set from that array.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System;

namespace SyroLio.Data.Serialization {
    /// <summary>
    /// Example
    /// [Serializable]
    /// public class ExampleClass : IDeserializationCallback
    /// {
    /// public SerializableHashSet<int> ContainedValues = new SerializableHashSet<int>();
    ///
    /// void IDeserializationCallback.OnDeserialization(object sender)
    /// {
    /// ContainedValues.OnDeserialization(sender);
    /// }
    ///}
    ///https://github.com/mono/mono/blob/master/mcs/class/corlib/System.Collections.Generic/HashSet.cs
    /// </summary>
    [Serializable]
    public class SerializableHashSet<T> : HashSet<T>, ISerializable {
        /// <summary>
        /// The parameterless base constructor runs here, so the rebuilt set uses the default
        /// equality comparer because no comparer is stored. Add ignores duplicates, so an array
        /// with repeats yields fewer entries.
        /// </summary>
        public SerializableHashSet(SerializationInfo info, StreamingContext context) {
            T[] array = (T[])info.GetValue("1", typeof(T[]));
            foreach (T entry in array)
                Add(entry);
        }

        public SerializableHashSet() { }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("1", new List<T>(this).ToArray());
        }
    }
}
