// Stand-in for the Unity Editor (Unity cannot run here): the Editor's preferences, kept as key=value lines in Library/EditorPrefs.txt under the current folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEditor
{
    public class EditorPrefs
    {
        private const String PrefsPath = "Library/EditorPrefs.txt";

        private static Dictionary<String, String> Read()
        {
            String[] lines = File.Exists(PrefsPath) ? File.ReadAllLines(PrefsPath) : new String[0];
            return lines.Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        public static String GetString(String key, String defaultValue)
        {
            return Read().GetValueOrDefault(key, defaultValue);
        }

        public static void SetString(String key, String value)
        {
            Dictionary<String, String> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory("Library");
            File.WriteAllLines(PrefsPath, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
