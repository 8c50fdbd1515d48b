using UnityEngine;

public class ForParentsButton : MonoBehaviour {

    private ParentLock parentLock;

	// Use this for initialization
	void Start () {
        // Loads the strings for the device's system language when the button starts.
        LanguageManager.Load (Application.systemLanguage);
        parentLock = UnityObjectHelper.FindObjectByType<ParentLock>();
	}
    
    // Update is called once per frame
    void Update() {
    }

    private void OnTouchRelease(UnityInputDetectorTouch touch) {
        // Shows the parent lock and passes this button as the object it reports back to.
        parentLock.BringParentLock(gameObject);
    }

    private void OnParentLockUnlocked() {
    }
}
