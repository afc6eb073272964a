// Stand-in for EncryptedPlayerPrefs (outside code): the values are stored through PlayerPrefs and
// `keys` is only held. Nothing is ciphered, so the scripts' different placeholder keys never make a
// stored value unreadable. Only the members the scripts call.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);
    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
}
