// Stand-in for the PlayerPrefsElite plug-in: int arrays kept in PlayerPrefs under the caller's key.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsElite
{
	public static void SetIntArray (string key, int[] values) { PlayerPrefs.SetString (key, string.Join (",", values)); }

	public static int[] GetIntArray (string key)
	{
		return PlayerPrefs.GetString (key).Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select (int.Parse).ToArray ();
	}
}
