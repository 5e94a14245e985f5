// Stand-in for Unity's Application, PlayerPrefs and WWW: the program's folder holds the game's
// assets, and a folder in it the saved data, so that a save outlives the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
		public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(dataPath, "persistentData")).FullName;

		public static void OpenURL(string url)
		{
			Console.WriteLine("[app] opens " + url);
		}

		// The application closes at the end of this frame.
		public static void Quit()
		{
			Engine.quitting = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> all => prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static bool HasKey(string key) => all.ContainsKey(key);

		public static string GetString(string key) => all.TryGetValue(key, out string value) ? value : "";

		public static void SetString(string key, string value)
		{
			all[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(file, all.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class WWW
	{
		public readonly string text;

		// The file is read at once, so a coroutine that waits on it resumes in the next frame.
		// A jar:file://FOLDER!/assets/NAME address is FOLDER/assets/NAME.
		public WWW(string url)
		{
			text = File.ReadAllText(url.Replace("jar:file://", "").Replace("!/", "/"));
		}
	}
}
