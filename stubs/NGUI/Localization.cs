// Stands in for NGUI's Localization: the key -> text table read from a CSV with a column per language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public static bool localizationHasBeenSet;

	static string[] mLanguages = new string[0];
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string mLanguage;

	// Key -> its texts, one a language in knownLanguages order.
	public static Dictionary<string, string[]> dictionary
	{
		get { return mDictionary; }
		set { mDictionary = value ?? new Dictionary<string, string[]>(); }
	}

	public static string[] knownLanguages { get { return mLanguages; } }

	// The first known language until one is set.
	public static string language
	{
		get { return string.IsNullOrEmpty(mLanguage) && mLanguages.Length > 0 ? mLanguages[0] : mLanguage; }
		set { mLanguage = value; }
	}

	// The key's text in the current language, or the key itself when there is none.
	public static string Get(string key)
	{
		string[] vals;
		// As NGUI does, the table is loaded from Resources on first use.
		if (mDictionary.Count == 0) LoadCSV(UnityEngine.Resources.Load("Localization") as UnityEngine.TextAsset);
		int i = System.Array.IndexOf(mLanguages, language);
		if (key != null && i >= 0 && mDictionary.TryGetValue(key, out vals) && i < vals.Length) return vals[i];
		return key;
	}

	// Reads a header "KEY,<language>,..." then one row a key; the old table is dropped (every caller passes merge false).
	public static bool LoadCSV(TextAsset asset, bool merge = false)
	{
		if (asset == null) return false;
		List<List<string>> rows = ReadCSV(asset.text);
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		mDictionary = new Dictionary<string, string[]>();
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (string.IsNullOrEmpty(row[0])) continue;
			string[] vals = new string[mLanguages.Length];
			for (int i = 0; i < vals.Length; i++) vals[i] = (i + 1 < row.Count) ? row[i + 1] : "";
			mDictionary[row[0]] = vals;
		}
		return true;
	}

	// Splits CSV text into rows of fields; a quoted field may hold commas, line breaks and "" for a quote.
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		int n = text.Length;
		int start = (n > 0 && text[0] == '\uFEFF') ? 1 : 0;
		for (int i = start; i <= n; i++)
		{
			char c = (i < n) ? text[i] : '\n';
			if (quoted && i < n)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < n && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
				continue;
			}
			if (c == '"' && field.Length == 0) quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < n && text[i + 1] == '\n') i++;
				row.Add(field.ToString());
				field.Length = 0;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		return rows;
	}
}
