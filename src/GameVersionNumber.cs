/*
 * At Start, writes the version string into every child tk2dTextMesh and commits each one so the
 * change shows.
 */
using UnityEngine;

public class GameVersionNumber : MonoBehaviour {
	public string version;	
	
	private tk2dTextMesh[] texts;
	
	void Start () {
		texts = GetComponentsInChildren<tk2dTextMesh>();
		SetVersionNumber();
	}
	
	void SetVersionNumber() {
		
		foreach ( tk2dTextMesh text in texts  ) 
		{
			text.text = version;
			text.Commit();
		}
	}
}
