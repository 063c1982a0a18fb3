// Replacement for the community script PlayerPrefsX: bools and arrays kept in PlayerPrefs. An
// array comes back with the length it was stored with; a missing key gives an empty array.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name) { return PlayerPrefs.GetInt(name, 0) == 1; }
    public static bool GetBool(string name, bool defaultValue) { return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue; }
    public static bool SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); return true; }

    public static bool[] GetBoolArray(string key)
    {
        string stored = PlayerPrefs.GetString(key, "");
        return stored.Select(c => c == '1').ToArray();
    }

    public static bool SetBoolArray(string key, bool[] boolArray)
    {
        PlayerPrefs.SetString(key, new string(boolArray.Select(b => b ? '1' : '0').ToArray()));
        return true;
    }

    /// <summary>Each entry is stored with its length, so any text survives the round trip.</summary>
    public static string[] GetStringArray(string key)
    {
        string stored = PlayerPrefs.GetString(key, "");
        var items = new System.Collections.Generic.List<string>();
        for (int i = 0; i < stored.Length;)
        {
            int colon = stored.IndexOf(':', i);
            int length = int.Parse(stored.Substring(i, colon - i));
            items.Add(stored.Substring(colon + 1, length));
            i = colon + 1 + length;
        }
        return items.ToArray();
    }

    public static bool SetStringArray(string key, string[] stringArray)
    {
        PlayerPrefs.SetString(key, string.Concat(stringArray.Select(s => (s ?? "").Length + ":" + s)));
        return true;
    }
}
