// Replaces an outside script: ints kept in PlayerPrefs with a signature, so that a value changed by hand reads back as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs {
  private const string salt = "tallaza-prefs";

  private static string Signature(string key, int value) {
    return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(key + ":" + value + ":" + salt)));
  }

  public static void SetInt(string key, int value) {
    PlayerPrefs.SetInt(key, value);
    PlayerPrefs.SetString(key + "_sign", Signature(key, value));
  }

  public static int GetInt(string key, int defaultValue = 0) {
    int value = PlayerPrefs.GetInt(key);
    return PlayerPrefs.GetString(key + "_sign") == Signature(key, value) ? value : defaultValue;
  }
}
