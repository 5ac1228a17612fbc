/*
 * Converts objects to and from byte-keyed dictionaries for the wire. Serialize runs each public
 * instance field marked with FieldAttribute through ToWire and stores it under the field's key.
 * Deserialize creates the type and sets each marked field whose key is present, using FromWire.
 * The two converters mirror each other, recursing into lists and into nested objects, which become
 * nested dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using HOB.Net.Messages;

namespace HOB
{
    public abstract class TransferObject
    {
        public static Dictionary<byte, object> Serialize(object obj)
        {
            var result = new Dictionary<byte, object>();

            foreach (var field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = field.GetCustomAttribute<FieldAttribute>();

                if (attribute != null)
                    result[attribute.Key] = ToWire(field.GetValue(obj));
            }

            // Messages also carry their full type name under key 255, which overwrites any field
            // using that key.
            if (obj is NetworkMessage)
                result[NetworkMessage.kTypeKey] = obj.GetType().FullName;

            return result;
        }

        public static T Deserialize<T>(Dictionary<byte, object> parameters)
        {
            return (T)Deserialize(typeof(T), parameters);
        }

        protected static object Deserialize(Type type, Dictionary<byte, object> parameters)
        {
            // Needs a parameterless constructor, public or not; its field initializers stay
            // wherever a key is absent.
            var result = Activator.CreateInstance(type, true);

            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = field.GetCustomAttribute<FieldAttribute>();

                if (attribute != null && parameters.TryGetValue(attribute.Key, out var value))
                    field.SetValue(result, FromWire(field.FieldType, value));
            }

            return result;
        }

        private static object ToWire(object value)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                // Example: LanguageCode.Norwegian goes out as 2, and FromWire turns 2 back into
                // Norwegian.
                case Enum _:
                    return Convert.ToInt32(value);
                case DateTime time:
                    return time.Ticks;
                // A list becomes an object array of converted items, so an empty list gives an
                // empty array.
                case IList list:
                    var items = new object[list.Count];
                    for (int i = 0; i < items.Length; i++)
                        items[i] = ToWire(list[i]);
                    return items;
            }

            return value.GetType().IsPrimitive ? value : Serialize(value);
        }

        private static object FromWire(Type type, object value)
        {
            // Null becomes the default for value types, for example 0 for an int, and null
            // otherwise.
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;

            if (type.IsEnum)
                return Enum.ToObject(type, value);

            if (type == typeof(DateTime))
                return new DateTime((long)value);

            if (value is object[] items)
            {
                // The target must be a creatable list type with one generic argument, such as
                // List<FindChallengeInfo>.
                var list = (IList)Activator.CreateInstance(type);
                var itemType = type.GetGenericArguments()[0];

                foreach (var item in items)
                    list.Add(FromWire(itemType, item));

                return list;
            }

            if (value is Dictionary<byte, object> nested)
                return Deserialize(type, nested);

            return Convert.ChangeType(value, type);
        }
    }
}
