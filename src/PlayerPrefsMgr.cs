/*
 * Thin PlayerPrefs wrapper keyed by the PrefsKey member's name. Renaming an enum member changes
 * its stored key, so values saved earlier are no longer found. Each getter returns its default
 * when the key is absent.
 */
using UnityEngine;

public class PlayerPrefsMgr
{
    public void SetPrefs(PrefsKey key, int value = 0)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    public void SetPrefs(PrefsKey key, float value = 0)
    {
        PlayerPrefs.SetFloat(key.ToString(), value);
    }

    public void SetPrefs(PrefsKey key, string value = "")
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public int GetPrefsInt(PrefsKey key, int defaultNum = 0)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultNum);
    }

    public float GetPrefsFloat(PrefsKey key, float defaultNum = 0)
    {
        return PlayerPrefs.GetFloat(key.ToString(), defaultNum);
    }

    public string GetPrefsString(PrefsKey key, string defaultNum = "")
    {
        return PlayerPrefs.GetString(key.ToString(), defaultNum);
    }

    public void DeletePrefs(PrefsKey key)
    {
        PlayerPrefs.DeleteKey(key.ToString());
    }

    public void DeleteAll()
    {
        // Clears every PlayerPrefs key, including keys outside PrefsKey such as the saved
        // "language".
        PlayerPrefs.DeleteAll();
    }
}
