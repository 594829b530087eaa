// Replacement for the localisation package (Language): reads "key=value" lines from strings.txt next to
// the program; English is the only language.
using System;
using System.Collections.Generic;
using System.IO;

public enum LanguageCode { EN }

public static class Language
{
	static Dictionary<string, string> strings;
	static LanguageCode current = LanguageCode.EN;

	static void Load()
	{
		strings = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "strings.txt");
		if (!File.Exists(path)) return;
		foreach (string raw in File.ReadAllLines(path)) {
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line[0] == '#' || eq <= 0) continue;
			strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}

	// The text for key; an unknown key comes back as itself.
	public static string Get(string key)
	{
		if (strings == null) Load();
		string text;
		return key != null && strings.TryGetValue(key, out text) ? text : key;
	}

	// True (and switched) for a language the strings file has.
	public static bool SwitchLanguage(string code)
	{
		if (Array.IndexOf(Enum.GetNames(typeof(LanguageCode)), code) < 0) return false;
		current = (LanguageCode)Enum.Parse(typeof(LanguageCode), code);
		return true;
	}

	public static LanguageCode CurrentLanguage() { return current; }
}
