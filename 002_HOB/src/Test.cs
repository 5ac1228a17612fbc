/*
 * Developer tool for building letter-grouped word data. On Start it reads a UTF-8 word list from
 * streaming assets, groups each line under its uppercased first letter with unique lowercase
 * words, and saves the map through the shared TestConfig. OnLoad takes a loaded WordsConfig,
 * gathers every letter key across four categories and logs the letters present in all four.
 * GenerateTmpWords instead fills a placeholder map of A–Z to each lowercase letter.
 */
using HOB.Configs;
using HOB.UI.Game.Configs;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using Sources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Test : MonoBehaviour
{
    /// <summary>
    /// Shared by Load and GenerateTmpWords; each overwrites its cities map before saving.
    /// </summary>
    TestConfig TestConfig = new TestConfig();


    private void Start()
    {
        string fileName = Path.Combine(Application.streamingAssetsPath, "AnimalsnNorwegian.txt");
        Load(fileName);
    }

    protected void OnStart()
    {
        StartCoroutine(HOB.Configs.StreamingConfig<HOB.UI.Game.Configs.WordsConfig, JSonSerializationPolicy>.LoadStreamedConfig(StorageType.StreamingAssets, "norwegian_words", OnLoad, null));
    }

    private void OnLoad(WordsConfig config)
    {
        List<string> letters = new List<string>();
        // FindAllKeys appends to and returns the same list, so keys build up in first-seen order
        // with no duplicates.
        letters = FindAllKeys(config.countries, letters);
        letters = FindAllKeys(config.cities, letters);
        letters = FindAllKeys(config.fruits, letters);
        letters= FindAllKeys(config.animals, letters);

        bool country = false;
        bool city = false;
        bool animal = false;
        bool fruits = false;

        string result = string.Empty;
        List<string> lists = new List<string>();

        for(int i = 0; i<letters.Count; i++)
        {
            foreach (var item in config.countries)
            {
                if (item.Key == letters[i])
                {
                    country = true;
                    break;
                }
            }

            foreach (var item in config.cities)
            {
                if (item.Key == letters[i])
                {
                    city = true;
                    break;
                }
            }

            foreach (var item in config.fruits)
            {
                if (item.Key == letters[i])
                {
                    fruits = true;
                    break;
                }
            }

            foreach (var item in config.animals)
            {
                if (item.Key == letters[i])
                {
                    animal = true;
                    break;
                }
            }

            if (country == true)
            {
                if (city == true)
                {
                    if (animal == true)
                    {
                        if (fruits == true)
                        {
                            // Example: if only "A" appears in all four categories, the log reads
                            // "A", with the trailing comma kept.
                            result = result+ " \"" + letters[i] + "\","; 
                        }
                    }
                }
            }

            // Reset per letter so that one letter's matches don't carry over to the next.
            country = false;
            city = false;
            animal = false;
            fruits = false;
        }

        Debug.Log(result);
  
    }

   /// <summary>
   /// Linear search of the list for every map key; keys already present are skipped, and the passed
   /// list is changed in place.
   /// </summary>
   public List<string> FindAllKeys(Dictionary<string, List<string>> map, List<string> letters)
    {
        bool find = false;
        foreach (var item in map)
        {
            find = false;
            for (int i = 0; i< letters.Count;i++)
            {
                if(item.Key == letters[i])
                {
                    find = true;
                    break;
                }
            }

            if(!find)
             letters.Add(item.Key);
        }
        return letters;
    }


    private void GenerateTmpWords()
    {
        Dictionary<string, List<string>> _animals = new Dictionary<string, List<string>>();

        //Add letters
        for (char i = 'A'; i <= 'Z'; i++)
        {
            // Each letter is added once, so Add never meets a duplicate key. Example: 'A' maps to
            // ["a"].
            _animals.Add(i.ToString(), new List<string>() { i.ToString().ToLower() });
        }
       
        TestConfig.cities = _animals;

        TestConfig.Save(StorageType.StreamingAssets, TestConfig.path);
    }


    private bool Load(string fileName)
    {
        string str;
        string letter;

        Dictionary<string, List<string>> _animals = new Dictionary<string, List<string>>();

        List<string> _value;

        StreamReader file = new StreamReader(fileName, Encoding.UTF8);
        try
        {
            do
            {
                _value = new List<string>();
                // ReadLine returns null at the end of the stream; that null is skipped by the
                // check below and then ends the loop.
                str = file.ReadLine();

                // Blank lines and one-character lines are skipped.
                if (!string.IsNullOrEmpty(str) && str.Length > 1)
                {
                    // Example: the line "Elg" is stored under key "E" as "elg". Whitespace is not
                    // trimmed, so a leading space becomes the key.
                    letter = str[0].ToString().ToUpper();
                    _value = new List<string>() { str.ToLower() };

                    if (_animals.ContainsKey(letter))
                    {
                        bool find = false;
                        for (int i = 0; i < _animals[letter].Count; i++)
                        {
                            // Comparing lowercased forms keeps each word only once, whatever its
                            // case in the file.
                            if (_animals[letter][i] == str.ToLower())
                            {
                                find = true;
                                break;
                            }
                        }

                        if (!find)
                        {
                            _animals[letter].AddRange(_value);
                        }
                    }
                    else
                    {
                        _animals.Add(letter, _value);
                    }
                }
            }
            while (str != null);

            TestConfig.cities = _animals;
            // Saved under the name "animalsPathee", not under TestConfig.path as in
            // GenerateTmpWords.
            TestConfig.Save(StorageType.StreamingAssets, "animalsPathee");
            file.Close();

            return true;
        }

        finally
        {
            if (file != null)
                file.Dispose();
        }
    }

}
