/*
 * A model kept in a file named after the config, in the folder of a StorageType, written and read
 * through TPolicy. Loading a missing file gives a new config.
 */
using System;
using System.IO;
using SyroLio.Core;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace SyroLio.Data
{
    public abstract class Config<TConfig, TPolicy> : Observable
        where TConfig : Config<TConfig, TPolicy>
        where TPolicy : SerializationPolicy, new()
    {
        /// <summary>
        /// One policy instance per closed Config type, shared by all its loads and saves.
        /// </summary>
        private static readonly TPolicy _policy = new TPolicy();
        private string _name;

        protected Config(string name)
        {
            _name = name;
        }

        public static string GetPath(StorageType type)
        {
            // Documents maps to persistentDataPath, and any other StorageType to
            // streamingAssetsPath.
            return type == StorageType.Documents ? Application.persistentDataPath : Application.streamingAssetsPath;
        }

        public static string GetNameWithExtension(string name)
        {
            // For example, the name "settings" with the JSON policy gives "settings.json".
            return name + "." + _policy.FileExtention;
        }

        public static bool IsExists(StorageType type, string name)
        {
            return File.Exists(GetFilePath(type, name));
        }

        public static TConfig Load(StorageType type, string name)
        {
            if (!IsExists(type, name))
            {
                // Needs a public parameterless constructor on TConfig; the name is set afterwards,
                // so the requested name is kept.
                var config = (TConfig)Activator.CreateInstance(typeof(TConfig));
                config._name = name;
                return config;
            }
            using (var stream = File.OpenRead(GetFilePath(type, name)))
            {
                // Loads through the stream overload; the using block closes the file afterwards.
                return Load(type, name, stream);
            }
        }

        public static TConfig Load(StorageType type, string name, Stream stream)
        {
            var config = _policy.Restore<TConfig>(stream);
            // The name comes from the argument, not from the stored data.
            config._name = name;
            return config;
        }

        public void Save(StorageType type)
        {
            Save(type, _name);
        }

        public void Save(StorageType type, string name)
        {
            // Writes under the given name without changing the stored one; File.Create replaces an
            // existing file.
            using (var stream = File.Create(GetFilePath(type, name)))
            {
                _policy.Store(this, stream);
            }
        }

        private static string GetFilePath(StorageType type, string name)
        {
            return Path.Combine(GetPath(type), GetNameWithExtension(name));
        }
    }
}
