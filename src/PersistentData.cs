/*
 * Holds the sound, music and promotion settings and two data strings, loaded once from PlayerPrefs
 * the first time Get is called. Save writes them back and flushes the prefs. If loading throws,
 * all prefs are deleted and loading runs again, so the defaults apply.
 */
using System;
using UnityEngine;

public class PersistentData
{
	public bool soundEnabled = true;
	public bool musicEnabled = true;
	public bool showPromotion = true;
	
	public string collectionData = string.Empty;
	public string airportMinigamesData = string.Empty;
	
	private static PersistentData instance;

	private PersistentData()
	{

	}

	public static PersistentData Get ()
	{
		// Loaded lazily, so every caller shares the same instance.
		if (instance == null) 
		{
			Load();
		}
	
		return instance;
	}

	private static void Load ()
	{
		try {

			instance = new PersistentData ();
			// Stored as 1 or 0; a missing key defaults to 1, so the setting starts out enabled.
			instance.soundEnabled = PlayerPrefs.GetInt ("soundenabled", 1) == 1 ? true : false;
			instance.musicEnabled = PlayerPrefs.GetInt ("musicenabled", 1) == 1 ? true : false;
			instance.showPromotion = PlayerPrefs.GetInt ("showpromotion", 1) == 1 ? true : false;
			instance.collectionData = PlayerPrefs.GetString ("collectiondata", string.Empty);
			instance.airportMinigamesData = PlayerPrefs.GetString ("airportminigamesdata", string.Empty);
			
		} catch (Exception e) {
			Debug.Log ("Exception while loading persistent data: " + e.Message);
			// After DeleteAll every key is missing, so the retry reads only the defaults.
			PlayerPrefs.DeleteAll ();
			Load ();
		}
	}

	public void Save ()
	{
		try {

			PlayerPrefs.SetInt ("soundenabled", soundEnabled ? 1 : 0);
			PlayerPrefs.SetInt ("musicenabled", musicEnabled ? 1 : 0);
			PlayerPrefs.SetInt ("showpromotion", showPromotion ? 1 : 0);
			PlayerPrefs.SetString ("collectiondata", collectionData);
			PlayerPrefs.SetString ("airportminigamesdata", airportMinigamesData);
			
			// Flushes to storage now rather than waiting for Unity to write on quit.
			PlayerPrefs.Save();
			
		} catch ( Exception e ) {
			Debug.Log ("Exception while saving persistent data: " + e.Message);
			// A failed save clears all stored prefs, including keys written earlier in this same
			// attempt.
			PlayerPrefs.DeleteAll ();
		}
	}
}
