// Stand-in for Unity's PlayerPrefs: int values, written by Save to prefs.txt in the folder that the
// environment variable PLAYERPREFS_DIR names, else in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class PlayerPrefs {
		static Dictionary<string, int> values;

		static string file {
			get { return Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs"), "prefs.txt"); }
		}

		// Read from the file on first use.
		static Dictionary<string, int> saved {
			get { return values ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>(); }
		}

		public static int GetInt(string key, int defaultValue) { return saved.TryGetValue(key, out int value) ? value : defaultValue; }

		public static void SetInt(string key, int value) { saved[key] = value; }

		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, saved.Select(p => p.Key + "=" + p.Value));
		}
	}
}
