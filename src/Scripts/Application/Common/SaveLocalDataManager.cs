/*
 * Stores on/off settings in PlayerPrefs as 1 or 0. A key never set reads as on, and each write is
 * saved to disk at once.
 */
using UnityEngine;

public static class SaveLocalDataManager
{
    //本地开关数据，没有设置过时默认为开
    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, 1) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
