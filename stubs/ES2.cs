// Stand-in for the Easy Save 2 (ES2) save store: a small real store, one file a key in the folder
// ES2 under persistentDataPath, so saved values last across launches.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
	static string PathOf(string key)
	{
		string folder = Path.Combine(Application.persistentDataPath, "ES2");
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, key);
	}

	public static bool Exists(string key) { return File.Exists(PathOf(key)); }
	public static void Save<T>(T value, string key) { File.WriteAllText(PathOf(key), Convert.ToString(value, CultureInfo.InvariantCulture)); }
	public static T Load<T>(string key) { return (T)Convert.ChangeType(File.ReadAllText(PathOf(key)), typeof(T), CultureInfo.InvariantCulture); }
}
