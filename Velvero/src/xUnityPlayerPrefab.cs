/*
 * Instance wrappers over PlayerPrefs by key. Longs and DateTimes are stored as strings converted
 * by xConvert, since PlayerPrefs has no such types. Bools are stored as ints, and GetBoolean is
 * true only for 1, so a missing key reads as false.
 */
using System;
using UnityEngine;

namespace Velvero
{
  public class xUnityPlayerPrefab : xMonoBehaviour
  {
    public bool GetBoolean(string Key)
    {
      return PlayerPrefs.GetInt(Key) == 1;
    }

    public int GetInt(string Key)
    {
      return PlayerPrefs.GetInt(Key);
    }

    public long GetLong(string Key)
    {
      return xConvert.ToInt64(PlayerPrefs.GetString(Key));
    }

    public float GetFloat(string Key)
    {
      return PlayerPrefs.GetFloat(Key);
    }

    public string GetString(string Key)
    {
      return PlayerPrefs.GetString(Key);
    }

    public DateTime GetDateTime(string Key)
    {
      return xConvert.ToDateTime(PlayerPrefs.GetString(Key));
    }

    public void SetBoolean(string Key, bool Value)
    {
      // Stored as the int xConvert.ToInt32 gives for the bool; only 1 reads back as true.
      PlayerPrefs.SetInt(Key, xConvert.ToInt32(Value));
    }

    public void SetInt(string Key, int Value)
    {
      PlayerPrefs.SetInt(Key, Value);
    }

    public void SetLong(string Key, long Value)
    {
      PlayerPrefs.SetString(Key, xConvert.ToString(Value));
    }

    public void SetFloat(string Key, float Value)
    {
      PlayerPrefs.SetFloat(Key, Value);
    }

    public void SetString(string Key, string Value)
    {
      PlayerPrefs.SetString(Key, Value);
    }

    public void SetDateTime(string Key, DateTime Value)
    {
      PlayerPrefs.SetString(Key, xConvert.ToString(Value));
    }
  }
}
