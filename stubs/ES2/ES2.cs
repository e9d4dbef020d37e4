// Stand-in for the Easy Save 2 package: int and float values kept one per plain text file under Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
    // Text after a '?' in a key is options (e.g. encrypt=true); the value is kept under the name before it, unencrypted.
    static string PathOf(string key)
    {
        int q = key.IndexOf('?');
        return Path.GetFullPath(Path.Combine(Application.persistentDataPath, (q >= 0 ? key.Substring(0, q) : key) + ".txt"));
    }

    public static void Save<T>(T value, string key)
    {
        string path = PathOf(key);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    public static T Load<T>(string key)
    {
        return (T)Convert.ChangeType(File.ReadAllText(PathOf(key)).Trim(), typeof(T), CultureInfo.InvariantCulture);
    }

    public static bool Exists(string key)
    {
        return File.Exists(PathOf(key));
    }
}
