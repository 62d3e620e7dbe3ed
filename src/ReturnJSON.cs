using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ReturnJSON : MonoBehaviour
{

	public static List<string> entries;

	public static List<string> ReadingJSon(string locationOfFile, string key1, string key2)
	{
		// Resources.Load takes the path without its file extension. The result is the shared
		// static list, which the next call replaces.
		TextAsset textAsset = Resources.Load<TextAsset>(locationOfFile);
		ProcessJSON(textAsset.text, key1, key2);
		return entries;
	}

	/// <summary>
	/// Process the JSON to pull the objects we need.
	/// </summary>
	/// <param name="jsonString">Json string.</param>/
	/// <param name="key1">Key1 from json tree.</param>
	/// <param name="key2">Key2 from json tree.</param>
	private static void ProcessJSON(string jsonString, string key1, string key2)
	{
		entries = new List<string>();
		JsonData jsonData = JsonMapper.ToObject(jsonString);
		// Expects key1 to hold an array of objects, each with a key2 field. A missing key or a
		// file that fails to load makes this throw.
		for(var i = 0; i < jsonData[key1].Count; i++)
		{
			entries.Add(jsonData[key1][i][key2].ToString());
		}
	}
}
