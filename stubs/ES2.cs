// Replacement for Easy Save 2: keeps a value under the identifier's file and tag, AES-encrypted
// with its password when encrypt is true. The game saves to PlayerPrefs only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ES2
{
    // "file?tag=...&encrypt=true&password=...&savelocation=playerprefs" into the key and settings.
    static string Parse(string identifier, out bool encrypt, out string password)
    {
        string[] parts = identifier.Split('?');
        var settings = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(s => s.Split('=')).ToDictionary(s => s[0], s => s.Length > 1 ? s[1] : "");
        // Any savelocation other than playerprefs throws here, whereas Easy Save 2 also saves to
        // files.
        if (settings.GetValueOrDefault("savelocation") != "playerprefs")
        {
            throw new NotSupportedException("ES2: only savelocation=playerprefs is kept: " + identifier);
        }

        encrypt = settings.GetValueOrDefault("encrypt") == "true";
        password = settings.GetValueOrDefault("password", "");
        return parts[0] + "?tag=" + settings.GetValueOrDefault("tag", "");
    }

    static Aes Cipher(string password)
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        return aes;
    }

    public static void Save<T>(T param, string identifier)
    {
        string key = Parse(identifier, out bool encrypt, out string password);
        string text = Convert.ToString(param, CultureInfo.InvariantCulture);
        if (encrypt)
        {
            using Aes aes = Cipher(password);
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            text = Convert.ToBase64String(aes.IV.Concat(data).ToArray());
        }

        PlayerPrefs.SetString(key, text);
    }

    public static bool Exists(string identifier)
    {
        return PlayerPrefs.HasKey(Parse(identifier, out _, out _));
    }

    public static T Load<T>(string identifier)
    {
        string key = Parse(identifier, out bool encrypt, out string password);
        string text = PlayerPrefs.GetString(key);
        if (encrypt)
        {
            using Aes aes = Cipher(password);
            byte[] data = Convert.FromBase64String(text);
            text = Encoding.UTF8.GetString(aes.DecryptCbc(data.Skip(16).ToArray(), data.Take(16).ToArray()));
        }

        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }
}
