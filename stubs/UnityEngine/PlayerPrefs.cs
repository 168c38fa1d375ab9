// Stand-in for the Unity engine's PlayerPrefs: ints and strings in memory, written by Save to
// playerprefs.json in the folder that the environment variable PLAYERPREFS_DIR names (by default
// a folder under the user's local application data), and read back at the next launch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    /// <summary>
    /// Keeps ints and strings in memory under one lock, reading the JSON file on first use and
    /// writing it back only in Save; DeleteAll clears memory alone, so the file keeps its keys
    /// until the next Save.
    /// </summary>
    public static class PlayerPrefs {
        class Stored {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly object sync = new object();
        static Stored stored;

        static string file {
            get {
                var folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                if (string.IsNullOrEmpty(folder)) {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-playerprefs");
                }
                return Path.Combine(folder, "playerprefs.json");
            }
        }

        static Stored prefs {
            get {
                if (stored == null) load();
                return stored;
            }
        }

        internal static void load() {
            lock (sync) {
                stored = File.Exists(file) ? JsonSerializer.Deserialize<Stored>(File.ReadAllText(file)) : new Stored();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) {
            lock (sync) {
                int value;
                return prefs.ints.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetInt(string key, int value) {
            lock (sync) {
                prefs.strings.Remove(key);
                prefs.ints[key] = value;
            }
        }

        public static string GetString(string key, string defaultValue = "") {
            lock (sync) {
                string value;
                return prefs.strings.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetString(string key, string value) {
            lock (sync) {
                prefs.ints.Remove(key);
                prefs.strings[key] = value;
            }
        }

        public static void DeleteAll() {
            lock (sync) {
                stored = new Stored();
            }
        }

        public static void Save() {
            lock (sync) {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonSerializer.Serialize(prefs));
            }
        }
    }
}
