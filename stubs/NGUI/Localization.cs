// Stand-in for NGUI: Localization reads the CSV text asset "Localization" (KEY,English,Russia,...).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mValues;
	static string mLanguage;

	static Localization()
	{
		Host.Resetting += delegate()
		{
			mLanguages = null;
			mValues = null;
			mLanguage = null;
		};
	}

	public static string language
	{
		get
		{
			Load();
			if (mLanguage == null && mLanguages.Length > 0)
			{
				mLanguage = mLanguages[0];
			}
			return mLanguage;
		}
		set
		{
			if (value == language)
			{
				return;
			}
			// The choice is not saved in this stub, unlike NGUI, which keeps it in PlayerPrefs and
			// restores it on the next load.
			mLanguage = value;
			Host.Broadcast("OnLocalize");
		}
	}

	public static string Get(string key)
	{
		Load();
		int column = System.Array.IndexOf(mLanguages, language);
		string[] row;
		if (key != null && column >= 0 && mValues.TryGetValue(key, out row) && column < row.Length)
		{
			return row[column];
		}
		return key;
	}

	static void Load()
	{
		if (mValues != null)
		{
			return;
		}
		mValues = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null)
		{
			return;
		}
		List<string[]> rows = ParseCsv(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0)
		{
			return;
		}
		mLanguages = rows[0][1..];
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i][0].Length > 0)
			{
				mValues[rows[i][0]] = rows[i][1..];
			}
		}
	}

	static List<string[]> ParseCsv(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
				{
					field.Append(c);
				}
				else if (i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',' || c == '\n' || c == '\r')
			{
				row.Add(field.ToString());
				field.Clear();
				if (c != ',')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					rows.Add(row.ToArray());
					row.Clear();
				}
			}
			else
			{
				field.Append(c);
			}
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row.ToArray());
		}
		return rows;
	}
}
