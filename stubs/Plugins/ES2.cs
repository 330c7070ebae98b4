// Replacement for the Easy Save 2 plug-in (no registry serves it): values saved under
// "file?tag=name" paths, one file per name under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    static (string file, string tag) Split(string path)
    {
        string[] p = path.Split("?tag=");
        return (Path.Combine(Application.persistentDataPath, p[0]), p.Length > 1 ? p[1] : "");
    }

    static Dictionary<string, string> Read(string file) => File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
        : new Dictionary<string, string>();

    public static void Save<T>(T value, string path)
    {
        var (file, tag) = Split(path);
        var all = Read(file);
        // Stored as text and parsed back with Convert.ChangeType, so only plain convertible types
        // round-trip; Easy Save 2 also stores Unity types.
        all[tag] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
    }

    public static bool Exists(string path)
    {
        var (file, tag) = Split(path);
        return Read(file).ContainsKey(tag);
    }

    public static T Load<T>(string path)
    {
        var (file, tag) = Split(path);
        return (T)Convert.ChangeType(Read(file)[tag], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }
}
