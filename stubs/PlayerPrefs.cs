// Replacement for PreviewLabs.PlayerPrefs (outside code, not served): saved values kept in memory and
// written by Flush to a file in Application.persistentDataPath, read back on the next start.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PreviewLabs;
public static class PlayerPrefs
{
    private static Dictionary<string, string> values;

    private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

    private static Dictionary<string, string> Values => values ??= !File.Exists(FilePath) ? new Dictionary<string, string>()
        : File.ReadAllLines(FilePath).ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));

    private static string Get(string key) => Values.TryGetValue(key, out string v) ? v : null;
    public static int GetInt(string key, int defaultValue = 0) => Get(key) == null ? defaultValue : int.Parse(Get(key));
    public static float GetFloat(string key, float defaultValue = 0) => Get(key) == null ? defaultValue : float.Parse(Get(key), CultureInfo.InvariantCulture);
    public static bool GetBool(string key, bool defaultValue = false) => Get(key) == null ? defaultValue : bool.Parse(Get(key));
    public static void SetInt(string key, int value) => Values[key] = value.ToString();
    public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
    public static void SetBool(string key, bool value) => Values[key] = value.ToString();

    public static void Flush()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }
}
