// Stand-in for Easy Save 2 (ES2): values and arrays saved and loaded under "file?tag=name" paths,
// each kept in UnityEngine.PlayerPrefs under exactly that path. Ints and floats are stored as
// PlayerPrefs ints and floats, bools as ints (0/1), strings as strings, other values and arrays as
// encoded strings. The file part of the path also keeps the list of its tags, so Exists(file) works.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class ES2
{
	public enum SaveLocation { File, PlayerPrefs, Memory, Resources }

	const string TagMark = "?tag=";

	public static void Save<T>(T data, string path)
	{
		string key = Key(path);
		object value = data;
		if (value is int i) PlayerPrefs.SetInt(key, i);
		else if (value is float f) PlayerPrefs.SetFloat(key, f);
		else if (value is bool b) PlayerPrefs.SetInt(key, b ? 1 : 0);
		else PlayerPrefs.SetString(key, Write(value));
		Stored(path);
	}

	public static void Save<T>(T[] data, string path)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(data.Length);
		// Each element is written as its length, a colon and its text, so any text can be kept.
		foreach (T item in data)
		{
			string s = Write(item);
			sb.Append(';').Append(s.Length).Append(':').Append(s);
		}
		PlayerPrefs.SetString(Key(path), sb.ToString());
		Stored(path);
	}

	public static T Load<T>(string path)
	{
		string key = Key(path);
		if (!PlayerPrefs.HasKey(key))
			throw new Exception("ES2: no data saved at " + path);
		Type type = typeof(T);
		if (type == typeof(int)) return (T)(object)PlayerPrefs.GetInt(key);
		if (type == typeof(float)) return (T)(object)PlayerPrefs.GetFloat(key);
		if (type == typeof(bool)) return (T)(object)(PlayerPrefs.GetInt(key) != 0);
		return (T)Read(PlayerPrefs.GetString(key), type);
	}

	public static T[] LoadArray<T>(string path)
	{
		string key = Key(path);
		if (!PlayerPrefs.HasKey(key))
			throw new Exception("ES2: no data saved at " + path);
		string s = PlayerPrefs.GetString(key);
		int pos = s.IndexOf(';');
		int count = int.Parse(pos < 0 ? s : s.Substring(0, pos), CultureInfo.InvariantCulture);
		T[] result = new T[count];
		for (int n = 0; n < count; n++)
		{
			int colon = s.IndexOf(':', pos + 1);
			int length = int.Parse(s.Substring(pos + 1, colon - pos - 1), CultureInfo.InvariantCulture);
			result[n] = (T)Read(s.Substring(colon + 1, length), typeof(T));
			pos = colon + 1 + length;
		}
		return result;
	}

	/// <summary>With a tag: whether that tag was saved. Without: whether anything was saved in the file.</summary>
	public static bool Exists(string path)
	{
		return PlayerPrefs.HasKey(Key(path));
	}

	static string Key(string path)
	{
		if (string.IsNullOrEmpty(path))
			throw new ArgumentException("ES2: empty path");
		return path;
	}

	// Adds the tag to the list kept under the file part of the path.
	static void Stored(string path)
	{
		int mark = path.IndexOf(TagMark, StringComparison.Ordinal);
		if (mark >= 0)
		{
			string file = path.Substring(0, mark);
			string tag = path.Substring(mark + TagMark.Length);
			List<string> tags = new List<string>(PlayerPrefs.HasKey(file) ? PlayerPrefs.GetString(file).Split('\n') : new string[0]);
			if (!tags.Contains(tag))
			{
				tags.Add(tag);
				PlayerPrefs.SetString(file, string.Join("\n", tags));
			}
		}
		PlayerPrefs.Save();
	}

	static string Write(object value)
	{
		if (value == null) return string.Empty;
		if (value is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
		return value.ToString();
	}

	static object Read(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (type.IsEnum) return Enum.Parse(type, text);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}

/// <summary>Stand-in for ES2's settings object; only where saves go, the desktop data folder and the encrypt flag are kept.</summary>
public class ES2Settings
{
	public bool encrypt = false;
	public string pcDataPath = string.Empty;
	public ES2.SaveLocation saveLocation = ES2.SaveLocation.File;
}
