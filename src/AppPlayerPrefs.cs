/*
 * Wraps Unity PlayerPrefs as string-in, string-out storage chosen by a type tag, and seeds
 * defaults on first launch. checkFirstInit reads the firstInit flag through getValue and, when it
 * is unset, writes the language and music keys through the language setter and recordValue.
 */
using System;
using UnityEngine;

public static class AppPlayerPrefs 
{
    public enum PARAM_TYPE
    {
        STRING = 0,
        INT = 1,
        BOOL = 2,
        FLOAT= 3
    }

	public static string language
	{
		get{return PlayerPrefs.GetString("lang");}
		// The language is stored only when Language.SwitchLanguage returns true for it.
		set{if(Language.SwitchLanguage(value)) PlayerPrefs.SetString("lang", value);}
	}

	// Method to be called on the firs entry at the game
	public static void checkFirstInit()
	{
		// A missing int key reads as 0, so on a first run this compares "0" and the defaults are
		// written.
		if(getValue("firstInit", PARAM_TYPE.INT) != "1")
		{
			// String language
			language = Language.CurrentLanguage().ToString();
			
			// Bool music
			recordValue("music", "1", PARAM_TYPE.INT);

			// Flag
			recordValue("firstInit", "1", PARAM_TYPE.INT);
		}
	}

    /// <summary>
    /// For INT and BOOL the value must parse as an integer and for FLOAT as a float; BOOL is kept
    /// as an int, and each call flushes with PlayerPrefs.Save.
    /// </summary>
    public static void recordValue(string key, string value, PARAM_TYPE type)
    {
        if (type == PARAM_TYPE.STRING)
        {
            PlayerPrefs.SetString(key, value);
        }

        if (type == PARAM_TYPE.INT)
        {
            PlayerPrefs.SetInt(key, int.Parse(value));
        }

        if (type == PARAM_TYPE.BOOL)
        {
            PlayerPrefs.SetInt(key, int.Parse(value));
        }

        if (type == PARAM_TYPE.FLOAT)
        {
            PlayerPrefs.SetFloat(key, float.Parse(value));
        }

        PlayerPrefs.Save();
    }

    public static string getValue(string key, PARAM_TYPE type)
    {
        string value = string.Empty;

        if (type == PARAM_TYPE.STRING)
        {
            value = PlayerPrefs.GetString(key);
        }

        if (type == PARAM_TYPE.INT)
        {
            value = PlayerPrefs.GetInt(key).ToString();
        }

        if (type == PARAM_TYPE.BOOL)
        {
            value = PlayerPrefs.GetInt(key).ToString();
        }

        if (type == PARAM_TYPE.FLOAT)
        {
            value = PlayerPrefs.GetFloat(key).ToString();
        }

        return value;
    }

    public static Vector3 getVector3(string rString)
    {
        // Drops the first and last characters and splits on commas, so "(1, 2, 3)" gives "1", " 2"
        // and " 3".
        string[] parts = rString.Substring(1, rString.Length - 2).Split(',');
        float x = float.Parse(parts[0]);
        float y = float.Parse(parts[1]);
        float z = float.Parse(parts[2]);
        return new Vector3(x, y, z);
    }
}
