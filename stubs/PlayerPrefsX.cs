// Stand-in for PlayerPrefsX, the array-prefs helper: arrays stored through PlayerPrefs as comma-separated strings.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX {
	// A key never set gives an empty array.
	public static bool[] GetBoolArray(string key) => Array.ConvertAll(Items(key), s => s == "1");
	public static bool SetBoolArray(string key, bool[] values) => Store(key, Array.ConvertAll(values, b => b ? "1" : "0"));
	public static int[] GetIntArray(string key) => Array.ConvertAll(Items(key), s => int.Parse(s, CultureInfo.InvariantCulture));
	public static bool SetIntArray(string key, int[] values) => Store(key, Array.ConvertAll(values, i => i.ToString(CultureInfo.InvariantCulture)));

	static string[] Items(string key) {
		string s = PlayerPrefs.GetString(key);
		return s.Length == 0 ? new string[0] : s.Split(',');
	}

	static bool Store(string key, string[] items) {
		PlayerPrefs.SetString(key, string.Join(",", items));
		return true;
	}
}
