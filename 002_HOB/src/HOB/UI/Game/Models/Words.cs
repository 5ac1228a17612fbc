/*
 * Pairs one category with a list of words.
 */
namespace HOB.UI.Game.Models
{
    using System.Collections.Generic;
    using HOB.UI.Game.Configs;

    public class Words
    {
        public Category category;
        public List<string> words = new List<string>();
    }
}
