// Stand-in for NGUI's Localization: reads Localization.csv (a "KEY,English" header, then a key a
// line) from the program's folder.
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	static Dictionary<string, string> texts;

	/// <summary>Returns the key's text, or the key itself when it has none.</summary>
	public static string Get(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			foreach (var line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Localization.csv")))
			{
				int comma = line.IndexOf(',');
				if (comma > 0)
					texts[line.Substring(0, comma)] = line.Substring(comma + 1);
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
