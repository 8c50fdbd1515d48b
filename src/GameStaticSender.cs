/*
 * Sends mini-game play records to a statistics URL and keeps unsent records in PlayerPrefs under
 * playerJsonData. Sender appends the new record's JSON to the buffered ones and requests the URL
 * with the whole list as a JSON array. Update polls that request, clears the buffer on success,
 * and destroys this object whether the request succeeded or failed.
 */
using System;
using System.Text;
using UnityEngine;
using LitJson;

public class GameStaticSender : MonoBehaviour {

	/// <summary>
	/// Record serialized by JsonMapper; every field is a string.
	/// </summary>
	public class GameInfo {
		public string minigameName;
		public string playTimes;
		public string cancelled;
		public string platform;
		public string timestamp;
		public string gameId;
	}

	private WWW www;

	void Awake() {
		// Kept across scene loads so a pending request still reaches Update.
		DontDestroyOnLoad(transform.gameObject);
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (www != null && www.isDone) {
			if (www.error == null) {
				Debug.Log ("MiniGame Tracker Successfully!");
				Debug.Log ("MiniGame Tracker!!!" + www.text);


				// Records sent successfully are removed from the buffer.
				PlayerPrefs.SetString ("playerJsonData", string.Empty);
			} else {
				Debug.Log ("MiniGame Tracker Error: " + www.error);
			}

			www = null;

			// The object is destroyed on error too, but the buffer stays, so the next Sender call
			// resends those records.
			Destroy(gameObject);
		}
	}


	public void Sender(string minigameName, string playTime, string isCancel, string url) {

		// If any argument is empty, nothing is buffered or sent.
		if (minigameName.Length > 0 && playTime.Length > 0 && isCancel.Length > 0) {
			GameInfo gameInfo = new GameInfo ();
			gameInfo.minigameName = minigameName;
			gameInfo.playTimes = playTime;
			gameInfo.cancelled = isCancel;
			gameInfo.gameId = CrossPromotionScript2.gameId.ToString ();
			gameInfo.platform = PlatformChecker.GetPlatform().ToString();
			// Local date without the time of day.
			gameInfo.timestamp = System.DateTime.Now.ToString ("yyyy-MM-dd");


			string thisGameJsonString = JsonMapper.ToJson (gameInfo);

			www = new WWW (url);

			string headerString = "[";
			string endString = "]";
			string jsonDataString = string.Empty;

			// E.g. buffer "{A}" and new record "{B}" give "{A},{B}", sent as "[{A},{B}]"; an empty
			// buffer sends "[{B}]".
			if (PlayerPrefs.HasKey ("playerJsonData")) {

				string prefsString = PlayerPrefs.GetString ("playerJsonData");

				string jsonStringTemp = string.Empty;

				if (prefsString.Length > 0) {
					jsonStringTemp = prefsString + "," + thisGameJsonString;
				} else {
					jsonStringTemp = thisGameJsonString;
				}

				jsonDataString = jsonStringTemp;

				// A failed store is only logged; the request still carries the combined list.
				try {
					PlayerPrefs.SetString ("playerJsonData", jsonStringTemp);
				} catch (PlayerPrefsException exception) {
					Debug.Log (exception);
				}
			} else {
				PlayerPrefs.SetString ("playerJsonData", thisGameJsonString);

				jsonDataString = thisGameJsonString;
			}

			string jsonWithEnd = headerString + jsonDataString + endString;

			string minigameData = "&minigamedata=" + jsonWithEnd;

			string statisticUrl = url + minigameData;




			// Escaping turns the quotes and spaces in the JSON into percent codes and leaves the
			// URL's own separators in place.
			statisticUrl = Uri.EscapeUriString(statisticUrl);



			www = new WWW (statisticUrl);

			Debug.Log ("%%%%%%%%%%%%JsonData:" + jsonWithEnd);

			Debug.Log ("&&&&&&&&&&&&&&&&& " + statisticUrl);
		}
	}




}
