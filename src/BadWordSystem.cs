/*
 * Filters chat text against a word list that is loaded on first use from a Resources text file,
 * one entry per line.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BadWordSystem : MonoBehaviour {

	private static BadWordSystem instance;
	public static string blockChars = "!@#$%^&*()_+=-?:;№";
	private static List<string> list = new List<string>();

	private static void GetList() {
		TextAsset t = (TextAsset)Resources.Load("badwords", typeof(TextAsset));
		// Splitting on both CR and LF with empty entries removed handles either line ending and
		// drops blank lines.
		list = t.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).ToList<string>();
	}

	public static bool Contains(string text) {

		if (list.Count == 0) GetList();

		// Only the input is lowercased and the comparison is case-sensitive, so entries must
		// already be lowercase to match.
		text = text.ToLower();
		for (int i = 0; i <  list.Count; i++)
			if (text.Contains(list[i])) return true;
		return false;
	}

	public static string Replace(string text) {
		string s = text;

		if (list.Count == 0)
			GetList();

		for (int i = 0; i < list.Count; i++)
			s = System.Text.RegularExpressions.Regex.Replace(s, list[i], CreateBlockWord(list[i].Length).Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);

		return s;
	}

	private static string CreateBlockWord(int length) {
		string s = string.Empty;
		for (int i = 0; i < length; i++) {
			s += blockChars[Random.Range(0, blockChars.Length)];
		}
		return s;
	}
}
