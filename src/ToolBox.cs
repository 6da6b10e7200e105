using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Small shared helpers: coin flips, in-place shuffles, conversions of lists read from JSON, and
/// text and file comparisons.
/// </summary>
public static class ToolBox
{
	public static bool RandomBool()
	{
		// The int overload excludes the top, so this is 0 or 1.
		return Random.Range(0, 2) == 0;
	}

	/// <summary>
	/// Fisher-Yates shuffle of the whole array, in place.
	/// </summary>
	public static void ShuffleThisArray<T>(ref T[] array)
	{
		Shuffle<T>(array);
	}

	/// <summary>
	/// Fisher-Yates shuffle of a list (or an array), in place.
	/// </summary>
	public static void Shuffle<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	/// <summary>
	/// Shuffles the used part (0 to size - 1) of the list.
	/// </summary>
	public static void Shuffle<T>(BetterList<T> list)
	{
		for (int i = list.size - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	/// <summary>
	/// JSON numbers arrive as long or double, so each item is converted.
	/// </summary>
	public static List<int> ConvertIListToIntList(IList list)
	{
		List<int> intList = new List<int>(list.Count);
		foreach (object item in list)
		{
			intList.Add(System.Convert.ToInt32(item));
		}
		return intList;
	}

	public static List<bool> ConvertIListToBoolList(IList list)
	{
		List<bool> boolList = new List<bool>(list.Count);
		foreach (object item in list)
		{
			boolList.Add(System.Convert.ToBoolean(item));
		}
		return boolList;
	}

	public static string UpperCaseFirst(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return s;
		}
		return char.ToUpper(s[0]) + s.Substring(1);
	}

	/// <summary>
	/// True when both files exist and hold the same bytes.
	/// </summary>
	public static bool FileEquals(string path1, string path2)
	{
		if (!File.Exists(path1) || !File.Exists(path2))
		{
			return false;
		}
		return ByteArraysEqual(File.ReadAllBytes(path1), File.ReadAllBytes(path2));
	}

	/// <summary>
	/// 1st, 2nd, 3rd, 4th ... 11th, 12th, 13th ... 21st, 22nd.
	/// </summary>
	public static string GetNumberAsOrdinal(int n)
	{
		int lastTwo = Mathf.Abs(n) % 100;
		if (lastTwo >= 11 && lastTwo <= 13)
		{
			return n + "th";
		}
		switch (lastTwo % 10)
		{
		case 1:
			return n + "st";
		case 2:
			return n + "nd";
		case 3:
			return n + "rd";
		default:
			return n + "th";
		}
	}

	public static bool CharIsVowel(char c)
	{
		return "aeiouAEIOU".IndexOf(c) >= 0;
	}

	public static bool ByteArraysEqual(byte[] a, byte[] b)
	{
		if (a == b)
		{
			return true;
		}
		if (a == null || b == null || a.Length != b.Length)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] != b[i])
			{
				return false;
			}
		}
		return true;
	}
}
