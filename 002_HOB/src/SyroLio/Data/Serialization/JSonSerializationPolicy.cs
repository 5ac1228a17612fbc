/*
 * Stores objects as JSON through Newtonsoft.Json: public fields and properties, so observers and
 * other private state stay out of the file.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace SyroLio.Data.Serialization
{
    public sealed class JSonSerializationPolicy : SerializationPolicy
    {
        public override string FileExtention
        {
            get { return "json"; }
        }

        public override void Store(object item, Stream stream)
        {
            var writer = new StreamWriter(stream);
            JsonSerializer.CreateDefault().Serialize(writer, item);
            writer.Flush();
        }

        public override T Restore<T>(Stream stream)
        {
            return (T)Restore(stream, typeof(T));
        }

        public override object Restore(Stream stream, Type type)
        {
            using (var reader = new StreamReader(stream))
            {
                return JsonSerializer.CreateDefault().Deserialize(reader, type);
            }
        }
    }
}
