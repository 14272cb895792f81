using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localised strings, one table per language in Resources/Languages/ as KEY=text lines; a key with
/// no text shows as the key itself.
/// </summary>
public static class Language
{
	public const string tablesDirectory = "Languages/";

	private static LanguageCode _current = LanguageCode.DE;
	private static Dictionary<string, string> _strings;

	public static string Get(string key)
	{
		if (_strings == null)
			SwitchLanguage(_current);

		string text;
		return _strings.TryGetValue(key, out text) ? text : key;
	}

	public static void SwitchLanguage(string code)
	{
		SwitchLanguage((LanguageCode)Enum.Parse(typeof(LanguageCode), code));
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		_current = code;
		_strings = new Dictionary<string, string>();

		TextAsset table = Resources.Load(tablesDirectory + code) as TextAsset;
		if (table == null)
			return;

		foreach (string line in table.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
				_strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
		}
	}

	public static LanguageCode CurrentLanguage()
	{
		return _current;
	}
}
