/*
 * Config holding a letter-to-word-list map, built under the "citiesPath" name, which Test fills
 * and saves.
 */
using System.Collections.Generic;
using HOB.Configs;
using SyroLio.Data.Serialization;

namespace Sources
{
    public class TestConfig : StreamingConfig<TestConfig, JSonSerializationPolicy>
    {
        public const string path = "citiesPath";
        public Dictionary<string, List<string>> cities = new Dictionary<string, List<string>>();
        public TestConfig() : base(path) { }
    }
}
