// Stand-in for the Easy Save 2 package: int and float values kept one per text file under Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ES2
{
    // The stand-in's own encryption password; values saved with encrypt=true are AES-encrypted under it.
    static readonly byte[] EncryptionKey = SHA256.HashData(Encoding.UTF8.GetBytes("ES2 stand-in password"));

    // Text after a '?' in a key is options (e.g. encrypt=true); the value is kept under the name before it.
    static string PathOf(string key)
    {
        int q = key.IndexOf('?');
        return Path.GetFullPath(Path.Combine(Application.persistentDataPath, (q >= 0 ? key.Substring(0, q) : key) + ".txt"));
    }

    // As in the package, a value saved encrypted reads back only when the load asks for encryption too.
    static bool Encrypted(string key)
    {
        int q = key.IndexOf('?');
        return q >= 0 && key.Substring(q + 1).Split('&').Contains("encrypt=true");
    }

    public static void Save<T>(T value, string key)
    {
        string path = PathOf(key);
        string text = Convert.ToString(value, CultureInfo.InvariantCulture);
        if (Encrypted(key))
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = EncryptionKey;
                text = Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV)).ToArray());
            }
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    public static T Load<T>(string key)
    {
        string text = File.ReadAllText(PathOf(key)).Trim();
        if (Encrypted(key))
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = EncryptionKey;
                text = Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
            }
        }
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    public static bool Exists(string key)
    {
        return File.Exists(PathOf(key));
    }
}
