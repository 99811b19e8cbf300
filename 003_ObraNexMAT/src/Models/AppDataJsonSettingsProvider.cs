/*
 * Stores settings as a flat string-to-string JSON object in ObraNex\MAT.settings.json under the
 * user's roaming application data folder. Every read parses the whole file, every write rewrites
 * it, and neither method lets an exception escape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.Models
{
    internal class AppDataJsonSettingsProvider : ISettingsProvider
    {
        private readonly string _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("ObraNex", "MAT.settings.json"));

        public AppDataJsonSettingsProvider()
        {
        }

        public string GetSettingsValue(string key)
        {
            try
            {
                // Any failure lands in the catch and yields null, just like an absent key: a
                // missing file, invalid JSON, a file holding only null, or a null key.
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_path)).TryGetValue(key, out var value) ? value : null;
            }
            catch
            {
                return null;
            }
        }

        public void SetSettingsValue(string key, string value)
        {
            try
            {
                var directory = Path.GetDirectoryName(_path);

                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                Dictionary<string, string> dict;
                try
                {
                    // If the file can't be read or parsed, the write starts from an empty
                    // dictionary, so the rewritten file keeps none of the earlier entries.
                    dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_path)) ?? new Dictionary<string, string>();
                }
                catch
                {
                    dict = new Dictionary<string, string>();
                }

                dict[key] = value;

                File.WriteAllText(_path, JsonConvert.SerializeObject(dict));
            }
            catch
            {
                // ignoierend
            }
        }
    }
}
