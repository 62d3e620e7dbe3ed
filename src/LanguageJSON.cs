using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LanguageJSON : MonoBehaviour
{
	public static List<string> translations;

	/// <summary>
	/// The translations list is static and shared, so each call replaces the list the previous call
	/// returned.
	/// </summary>
	public static List<string> ReadingJSon(string locationOfFile, string language, string languageShort)
	{
		// Each language's text file has all of the translations.
		TextAsset textAsset = Resources.Load<TextAsset>(locationOfFile);

		ProcessJSON(textAsset.text, language, languageShort);
		return translations;
	}

	/// <summary>
	/// Process the JSON to pull the objects we need.
	/// </summary>
	/// <param name="jsonString">Json string.</param>/
	/// <param name="key1">Key1 from json tree.</param>
	/// <param name="key2">Key2 from json tree.</param>
	private static void ProcessJSON(string jsonString, string key1, string key2)
	{
		translations = new List<string>();
		JsonData jsonData = JsonMapper.ToObject(jsonString);
		// Same layout as ReturnJSON: an array under the language key, reading the languageShort
		// field of each entry.
		for(var i = 0; i < jsonData[key1].Count; i++)
		{
			translations.Add(jsonData[key1][i][key2].ToString());
		}
	}
}
