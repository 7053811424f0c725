/*
 * Wraps PlayerPrefs behind a lazily created singleton with typed get and put helpers.
 */
using UnityEngine;
using System;

public class SharedPreUtils
{
    public static SharedPreUtils instance;

    public static SharedPreUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new SharedPreUtils();
        }

        return instance;
    }

    public string getstring(string key)
    {
        // A missing key returns the string "0", not an empty string or null, so callers can't tell
        // a stored "0" from an absent key.
        return PlayerPrefs.GetString(key, "0");
    }

    public void putstring(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public void putFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public void putInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool getBool(string key, bool def)
    {
        // Reads the stored int and converts it: 0 gives false, any other value, such as 2, gives
        // true, and a missing key gives the default.
        return Convert.ToBoolean(PlayerPrefs.GetInt(key, Convert.ToInt32(def)));
    }

    public void remove(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public float getFloat(string key, int def)
    {
        // The int default is widened to float, so getFloat(k, 5) returns 5f when k is absent.
        return PlayerPrefs.GetFloat(key, def);
    }

    public int getInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }
}
