/*
 * Marks a public field for TransferObject and gives the byte key it is stored under.
 */
using System;

namespace HOB
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FieldAttribute : Attribute
    {
        public readonly byte Key;

        public FieldAttribute(byte key)
        {
            Key = key;
        }
    }
}
