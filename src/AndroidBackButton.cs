/*
 * Keeps one listener for the Escape key, which survives scene loads; Unity reports the Android
 * back button as Escape. Each press is first broadcast as OnAndroidBackButtonPressed, then handled
 * according to the loaded scene's name.
 */
using UnityEngine;

public class AndroidBackButton : DispatchingMonoBehaviour {

	private static AndroidBackButton instance = null;

	private void Awake() {
		DontDestroyOnLoad(gameObject);
		
		if (AssertNoInstanceOnAndroid()) {
			instance = this;
		}
		else {
			Destroy(gameObject);
		}
	}
	
	private bool AssertNoInstanceOnAndroid() {
		bool result = false;
		
		if (instance == null) {
			// Only the first instance on Android or in the editor is kept; every later copy, and
			// every copy on other platforms, is destroyed.
			if (Application.platform == RuntimePlatform.Android || Application.isEditor) {
				result = true;
			} 
		}
		
		return result;
	}
	
	private void LateUpdate() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			OnButtonPressed();
		}
	}
	
	private void OnButtonPressed() {
		string levelName = Application.loadedLevelName;
		
		DispatchMessage("OnAndroidBackButtonPressed", null);
		
		// In airport or parents, an open collection board is closed instead of leaving, and the
		// intro loads only when no board is shown. In intro nothing follows the broadcast; any
		// other scene cancels the mini-game.
		if (levelName == "airport" || levelName == "parents") {
			if (TryCloseCollectionBoard() == false) {
				AirportLoader.LoadIntro();
			}
		}
		else if (levelName != "intro") {
			AirportLoader.OnMiniGameCancelled();
		}
	}
	
	private bool TryCloseCollectionBoard() {
		bool result = false;
		
		CollectionBoard board = UnityObjectHelper.FindObjectByType<CollectionBoard>();
		
		if (board != null && board.IsShown()) {
			board.OnBackButtonPressed();
			result = true;
		}
		
		Debug.Log("TryCloseCollectionBoard() ----- " + result);
		
		return result;
	}
}
