// Stand-in for Easy Save 2: one file per key under Application.persistentDataPath, each value kept as invariant text.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
	static string PathOf(string key)
	{
		return Path.Combine(Application.persistentDataPath, key);
	}

	public static void Save<T>(T value, string key)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(key), Convert.ToString(value, CultureInfo.InvariantCulture));
	}

	public static T Load<T>(string key)
	{
		// Loads only what Convert.ChangeType can make of text, so arrays and Unity types fail;
		// Easy Save 2 stores those too.
		return (T) Convert.ChangeType(File.ReadAllText(PathOf(key)), typeof(T), CultureInfo.InvariantCulture);
	}

	public static bool Exists(string key)
	{
		return File.Exists(PathOf(key));
	}
}
