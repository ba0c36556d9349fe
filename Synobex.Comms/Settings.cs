/*
 * Keeps the tool's own settings as name=value lines in a text file under the user's application
 * data folder (Synobex/Settings.txt). Every call reads or rewrites the file, so separate instances
 * always see each other's values.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Synobex.Comms
{
    public class Settings
    {
        private string FileName;

        public Settings()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Synobex");
            Directory.CreateDirectory(folder);
            FileName = Path.Combine(folder, "Settings.txt");
        }

        /// <summary>
        /// Returns the stored value, or null when the name has never been set.
        /// </summary>
        public string GetSetting(string Name)
        {
            string value;
            if (Read().TryGetValue(Name, out value))
                return value;
            return null;
        }

        public void SetSetting(string Name, string Value)
        {
            Dictionary<string, string> values = Read();
            values[Name] = Value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FileName, lines.ToArray());
        }

        private Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(FileName))
            {
                foreach (string line in File.ReadAllLines(FileName))
                {
                    int pos = line.IndexOf('=');
                    if (pos > 0)
                        values[line.Substring(0, pos)] = line.Substring(pos + 1);
                }
            }
            return values;
        }
    }
}
