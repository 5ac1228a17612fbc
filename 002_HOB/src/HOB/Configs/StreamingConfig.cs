namespace HOB.Configs
{
    using System;
    using System.Collections;
    using System.IO;
    using UnityEngine;
    using SyroLio.Core;
    using SyroLio.Data;
    using SyroLio.Data.Serialization;

    public sealed class FacebookConfig
    {
        public readonly int kProfilePictureSize = 200;

        public readonly int kMaxLoadedFriends = 200;

        public readonly string kGameInviteTitle = "Hob Invite!";

        public readonly string kGameInviteText = "Join me in Hob!";

        public readonly string kGameChallengeTitle = "Hob Invite!";

        public readonly string kGameChallengeText = "Play Hob!";
    }

    public abstract class StreamingConfig<TConfig, TSerializationPolicy> : Config<TConfig, TSerializationPolicy>
        where TConfig : Config<TConfig, TSerializationPolicy>
        where TSerializationPolicy : SerializationPolicy, new()
    {
        public StreamingConfig(string name)
            : base(name)
        {
        }

        public static IEnumerator LoadStreamedConfig(StorageType type, string pathToFile, Action<TConfig> onLoad, Action<string> onError = null)
        {
            string path = GetPath(type) + "/" + GetNameWithExtension(pathToFile);
            if (!path.Contains("file:///"))
            {
                path = "file:///" + path;
            }

            using (WWW linkstream = new WWW(path))
            {
                // Yielding the WWW object suspends the coroutine until the download ends, so
                // callers must run this method as a coroutine.
                yield return linkstream;

                // An empty file also counts as a failure. In that case error is null, so onError
                // receives null. So does a file that cannot be parsed, with the parser's message.
                if (linkstream.error != null || linkstream.bytes.Length == 0)
                {
                    onError.SafeInvoke(linkstream.error);
                }
                else
                {
                    TConfig config;
                    try
                    {
                        config = Load(type, pathToFile, new MemoryStream(linkstream.bytes));
                    }
                    catch (Exception exception)
                    {
                        onError.SafeInvoke(exception.Message);
                        yield break;
                    }
                    onLoad(config);
                }
            }
        }

        public void Save()
        {
            // Always saves to documents storage and passes no file name.
            Save(StorageType.Documents);
        }
    }
}
