/*
 * Holds one level's data as a JSON config: level number, lap count, name and description lines,
 * with a save to documents storage.
 */
using System;
using System.Collections.Generic;
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace Motocross.Domain
{
    public class LevelInfo : Config<LevelInfo, JSonSerializationPolicy>
    {
        public const string FileName = "";

        public LevelInfo() : base(string.Empty)
        {
        }

        public readonly int LevelNumber;
        public readonly int LapsCount;
        public string LevelName;
        public List<string> LstLevelDescription;

        [Obsolete] private bool _isWithBotInCareer;

        public void Save()
        {
            Save(StorageType.Documents);
        }

        public static string GetFileNameForPrefab(int number)
        {
            // Builds a name such as "level_3" for number 3.
            return string.Format("{0}{1}", "level_", number);
        }
    }
}
