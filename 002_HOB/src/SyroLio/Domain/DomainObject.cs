/*
 * Base for domain objects. Each new instance gets a fresh GUID string as Id, stored as an XML
 * attribute, while the serialization constructor does not assign Id itself.
 */
using SyroLio.Core;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SyroLio.Domain {
    public abstract class DomainObject : Observable {
        [XmlAttribute]
        public String Id;

        public DomainObject() {
            Id = Guid.NewGuid().ToString();
        }

        public DomainObject(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
    }
}
