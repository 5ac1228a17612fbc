/*
 * Abstracts how objects are written to and read from a stream, with an XML implementation built on
 * XmlSerializer. Store chooses the serializer from the item's runtime type, while Restore needs
 * the expected type from the caller. Reads go through an XmlReader that ignores DTDs and resolves
 * no external resources.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SyroLio.Data.Serialization {
    public abstract class SerializationPolicy {
        public abstract string FileExtention { get; }

        public abstract void Store(object item, Stream stream);

        public abstract T Restore<T>(Stream stream);
        public abstract object Restore(Stream stream, Type type);
    }

    public sealed class XmlSerializationPolicy : SerializationPolicy {
        public override string FileExtention {
            get { return "xml"; }
        }

        public override T Restore<T>(Stream stream) {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(CreateSafeReader(stream));
        }

        public override object Restore(Stream stream, Type type) {
            XmlSerializer serializer = new XmlSerializer(type);
            return serializer.Deserialize(CreateSafeReader(stream));
        }

        public override void Store(object item, Stream stream) {
            // The runtime type is used, so a subclass is written with its own members, and
            // restoring it needs that same type passed to Restore.
            XmlSerializer serializer = new XmlSerializer(item.GetType());
            serializer.Serialize(stream, item);
        }

        private static XmlReader CreateSafeReader(Stream stream) {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return XmlReader.Create(stream, settings);
        }
    }
}
