/*
 * Asks PopUpBox for a rating check on the first Start after launch and on each pause. The static
 * flag persists across scenes, so later Start calls skip the check.
 */
using UnityEngine;

public class PopUpBoxDetector : MonoBehaviour
{
    static bool isApplicationQuit=true;
	// Use this for initialization
	void Start () {
        Debug.Log("SSSSSSSSSSSSSSSSSSSSSSS isApplicationQuit " + isApplicationQuit);
        if(isApplicationQuit)
        {
        	PopUpBox.WantShowPopBox();
        }
        isApplicationQuit = false;
	}
    // Update is called once per frame
    void Update () {
	}
    void OnApplicationPause(bool pauseStatus) {
        Debug.Log("@@@@@ pause" + pauseStatus);
        if(pauseStatus)
        {
        	PopUpBox.WantShowPopBox();
        }
    }
}
