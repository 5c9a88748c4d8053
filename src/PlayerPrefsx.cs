using UnityEngine;

/// <summary>
/// Typed reads and writes over PlayerPrefs under the same keys. A bool is stored as the int 1 or 0.
/// </summary>
public static class PlayerPrefsx
{
	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	public static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
