/*
 * Loads a text asset from Resources and turns its CSV text into one dictionary per data row, keyed
 * by the first row's headings. A missing asset is logged and yields an empty list. After Dispose
 * unloads the asset, convert also returns an empty list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

// Resources内のCSVを読み込み、1行を見出しをキーにした辞書にする
public class CSVLoader : IDisposable
{
	private TextAsset asset;

	public CSVLoader(string resourcePath)
	{
		asset = Resources.Load(resourcePath) as TextAsset;
		if (asset == null) {
			Debug.LogError("CSVLoader: not found " + resourcePath);
		}
	}

	// 値は文字列のまま。空行は飛ばし、項目の足りない行は空文字で埋める
	public List<Dictionary<string, object>> convert()
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		if (asset == null) return list;
		// A leading byte-order mark is removed so the first heading matches its name.
		List<List<string>> rows = Parse(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0) return list;
		List<string> header = rows[0];
		for (int r = 1; r < rows.Count; r++) {
			Dictionary<string, object> dic = new Dictionary<string, object>();
			for (int c = 0; c < header.Count; c++) {
				// Columns past the header are dropped, and a repeated heading keeps the later
				// column's value.
				dic[header[c]] = c < rows[r].Count ? rows[r][c] : string.Empty;
			}
			list.Add(dic);
		}
		return list;
	}

	// RFC4180風：""で囲んだ項目はカンマ・改行・""（二重引用符）を含められる
	static List<List<string>> Parse(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, blank = true;
		// One extra pass past the end feeds a synthetic newline that flushes the last row. It also
		// clears quoted, so an unterminated quote still ends its field.
		for (int i = 0; i <= text.Length; i++) {
			char ch = i < text.Length ? text[i] : '\n';
			if (i == text.Length) quoted = false;
			if (quoted) {
				if (ch != '"') {
					field.Append(ch);
				} else if (i + 1 < text.Length && text[i + 1] == '"') {
					field.Append('"');
					i++;
				} else {
					quoted = false;
				}
			} else if (ch == '"') {
				quoted = true;
				blank = false;
			} else if (ch == ',') {
				row.Add(field.ToString());
				field.Length = 0;
				blank = false;
			} else if (ch == '\n') {
				// Lines holding only whitespace, with no comma or quote, are skipped. A line
				// holding just a comma still yields a row of two empty fields.
				if (!blank) {
					row.Add(field.ToString());
					rows.Add(row);
				}
				row = new List<string>();
				field.Length = 0;
				blank = true;
			} else if (ch != '\r') {
				field.Append(ch);
				if (!char.IsWhiteSpace(ch)) blank = false;
			}
		}
		return rows;
	}

	public void Dispose()
	{
		if (asset != null) {
			Resources.UnloadAsset(asset);
			asset = null;
		}
	}
}
