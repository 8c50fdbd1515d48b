/*
 * Loads comma-separated key,value text for a language from Resources and falls back to English if
 * that file is missing. A shared languages file is appended before parsing. All entries go into
 * one static dictionary that GetSnippet reads. Registered callbacks run after every actual load.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using System;
using UnityEngine;


public class LanguageManager
{
	
	private static string languageCode;

	private static Dictionary<string, string> lookup;

	private static List<LanguageLoadCallback> listeners;

	private static SystemLanguage currentLanguage;

	public LanguageManager()
	{
	}


	public static void Load(SystemLanguage language)
	{
		// Asking again for the language already loaded does nothing and fires no callbacks.
		if (lookup != null && currentLanguage == language)
		{
			return;
		}

		//Load in the language (fallback to english) and the list of languages
		TextAsset text = Resources.Load("language/" + language.ToString()) as TextAsset;
		if (text == null)
		{
			text = Resources.Load("language/" + SystemLanguage.English.ToString()) as TextAsset;
		}

		// Snippets alternate key, value, so a value cannot contain a comma. GetSnippet turns '|'
		// back into ','.
		List<string> snippets = new List<string>(text.text.Split(','));

		text = Resources.Load("language/languages") as TextAsset;
		// Pairing continues across both files, so an odd snippet count in the first file would
		// shift every key and value after it.
		snippets.AddRange(text.text.Split(','));

		
		string currentKey = string.Empty;
		bool isCurrentlyKey = true;

		char[] charactersToTrim = { '\r', '\n' };
		Dictionary<string, string> lang = new Dictionary<string, string>();

		for (int i = 0; i < snippets.Count; i++)
		{
			if (isCurrentlyKey)
			{
				currentKey = snippets[i];
				// Only keys are stripped of CR/LF, so each pair can start on a new line. Values
				// keep their whitespace.
				currentKey = currentKey.Trim(charactersToTrim);
				isCurrentlyKey = false;
			}
			else
			{
				//Store it
				lang[currentKey] = snippets[i];
				Debug.Log("added snippet " + currentKey + " == " + snippets[i]);

				isCurrentlyKey = true;
			}
		}

		// The finished dictionary replaces the old one in one step, and a repeated key keeps its
		// last value.
		lookup = lang;
		currentLanguage = language;
		
		if (listeners != null)
		{
			foreach (LanguageLoadCallback listener in listeners)
			{
				listener();
			}
		}
	}


	private static void TryCreateList()
	{
		if (listeners == null)
		{
			listeners = new List<LanguageLoadCallback>();
		}
	}


	public static void AddListener(LanguageLoadCallback cb)
	{
		// Creates the list lazily, and removing first keeps each callback registered at most once.
		TryCreateList();

		//Check for dubs
		RemoveListener(cb);

		listeners.Add(cb);
	}


	public static void RemoveListener(LanguageLoadCallback cb)
	{
		TryCreateList();

		listeners.Remove(cb);
	}


	public static string GetSnippet(string id)
	{
		string result = string.Empty;

		// Returns an empty string for an unknown id or before any load.
		if (lookup != null && lookup.ContainsKey(id))
		{
			result = lookup[id];
			// For example, "a|b" becomes "a,b".
			result = result.Replace('|', ',');
		}

		return result;
	}
	
	public static SystemLanguage GetLoadedLanguage()
	{
		return currentLanguage;
	}
	
	
}
