/*
 * Word lists loaded as JSON from the "words" streaming config and grouped into four dictionaries,
 * one each for countries, cities, fruits and animals. The constructor maps each of those Category
 * values to its dictionary so GetListByCategory can look one up.
 */
namespace HOB.UI.Game.Configs
{
    using System.Collections.Generic;
    using HOB.Configs;
    using SyroLio.Data.Serialization;

    public class WordsConfig : StreamingConfig<WordsConfig, JSonSerializationPolicy>
    {
        public const string path = "words";
        public Dictionary<string, List<string>> countries = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> cities = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> fruits = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> animals = new Dictionary<string, List<string>>();

        private Dictionary<Category, Dictionary<string, List<string>>> _map = new Dictionary<Category, Dictionary<string, List<string>>>();

        public WordsConfig() : base(path)
        {
            this._map.Add(Category.Country, this.countries);
            this._map.Add(Category.City, this.cities);
            this._map.Add(Category.Fruit, this.fruits);
            this._map.Add(Category.Animal, this.animals);
        }

        /// <summary>
        /// Returns null for a Category value with no mapping. Category.Fruit, for example, returns
        /// the fruits dictionary.
        /// </summary>
        public Dictionary<string, List<string>> GetListByCategory(Category category)
        {
            return this._map.ContainsKey(category) ? this._map[category] : null;
        }
    }
}
