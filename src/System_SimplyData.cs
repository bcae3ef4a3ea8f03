using UnityEngine;

/// <summary>
/// Saved values of the game, kept in PlayerPrefs under the same keys, so a value saved here reads
/// the same through PlayerPrefs.
/// </summary>
public class System_SimplyData
{
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
