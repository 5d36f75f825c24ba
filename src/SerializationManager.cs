using UnityEngine;
using System.IO;

/// <summary>
/// Saves small values, one plain text file per key under Application.persistentDataPath, so they
/// are read back after a restart.
/// </summary>
public static class SerializationManager
{
    private static string FilePath(string key)
    {
        // Characters a file name cannot hold are replaced, so any key maps to one file.
        foreach (char c in Path.GetInvalidFileNameChars())
            key = key.Replace(c, '_');

        return Path.Combine(Application.persistentDataPath, key + ".txt");
    }

    public static void SaveFile(string key, string value)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath(key), value ?? string.Empty);
    }

    public static void SaveFile(string key, bool value)
    {
        SaveFile(key, value.ToString());
    }

    public static string ReadFileString(string key, string defaultValue)
    {
        string path = FilePath(key);

        if (!File.Exists(path))
            return defaultValue;

        return File.ReadAllText(path);
    }

    public static bool ReadFileBool(string key, bool defaultValue)
    {
        bool value;

        if (bool.TryParse(ReadFileString(key, string.Empty), out value))
            return value;

        return defaultValue;
    }
}
