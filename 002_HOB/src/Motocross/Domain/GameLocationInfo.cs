/*
 * A serializable location record rebuilt through the serialization constructor. GetLevel hands
 * back a newly constructed LevelInfo on every call.
 */
using SyroLio.Data;
using SyroLio.Domain;
using System;
using System.Runtime.Serialization;

namespace Motocross.Domain
{
    [Serializable]
    public sealed class GameLocationInfo : DomainObject
    {
        public readonly int LevelsCount;
        public readonly string Name;

        /// <summary>
        /// Passes the SerializationInfo straight to the DomainObject base and sets nothing itself.
        /// </summary>
        public GameLocationInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public LevelInfo GetLevel(int index)
        {
            return new LevelInfo();
        }
    }
}
