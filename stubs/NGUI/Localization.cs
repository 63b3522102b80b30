// Stand-in for the NGUI library (not the real one): Localization.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Strings by key from Resources/Localization.txt (next to the program): a comma separated table,
/// quotes allowed, whose first row is KEY followed by the language names. The chosen language is
/// kept in PlayerPrefs "Language"; the first language is the default.
/// </summary>
public static class Localization {
	static Dictionary<string, string[]> rows;
	static string[] languages;
	static int index;

	static Localization() { Host.onReset += Reload; }

	public static string language {
		get { Load(); return index < languages.Length ? languages[index] : ""; }
		set {
			Load();
			int i = Array.IndexOf(languages, value);
			if (i < 1) { Debug.LogWarning("Localization: no language " + value); return; }
			index = i;
			PlayerPrefs.SetString("Language", value);
		}
	}

	/// <summary>The current language's text for key (the first language's when that cell is empty), or the key itself.</summary>
	public static string Get(string key) {
		Load();
		string[] row;
		if (key == null || !rows.TryGetValue(key, out row)) return key;
		string s = index < row.Length ? row[index] : "";
		return s.Length > 0 || row.Length < 2 ? s : row[1];
	}

	/// <summary>Host call (also run by Host.Reset): forget the table and the language so the next use reads the file and PlayerPrefs again.</summary>
	public static void Reload() { rows = null; }

	static void Load() {
		if (rows != null) return;
		rows = new Dictionary<string, string[]>();
		languages = new string[0];
		index = 1;
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
		if (!File.Exists(path)) { Debug.LogWarning("Localization: no " + path); return; }
		List<string[]> table = ReadCsv(File.ReadAllText(path));
		if (table.Count == 0) return;
		languages = table[0];
		for (int r = 1; r < table.Count; r++)
			if (table[r][0].Length > 0) rows[table[r][0]] = table[r];
		int saved = Array.IndexOf(languages, PlayerPrefs.GetString("Language", ""));
		if (saved > 0) index = saved;
	}

	static List<string[]> ReadCsv(string text) {
		var table = new List<string[]>();
		var row = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++) {
			char c = i < text.Length ? text[i] : '\n';
			if (quoted) {
				if (c != '"') { if (c != '\r') cell.Append(c); }
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
				else quoted = false;
			} else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(Cell(cell)); }
			else if (c == '\n') {
				row.Add(Cell(cell));
				if (row.Count > 1 || row[0].Length > 0) table.Add(row.ToArray());
				row.Clear();
			} else if (c != '\r') cell.Append(c);
		}
		return table;
	}

	/// <summary>Takes the cell's text, with the two characters \n turned into a line break.</summary>
	static string Cell(StringBuilder cell) {
		string s = cell.ToString().Replace("\\n", "\n");
		cell.Clear();
		return s;
	}
}
