/*
 * Opens a subscribe link when the button is released, taking the link from PlayerPrefs when the
 * key exists and otherwise keeping the inspector value; an empty link does nothing. SetText
 * relabels the child text mesh, which Start must have found first.
 */
using UnityEngine;

public class SubscribeButton : MonoBehaviour 
{
	public string subscribeLink = string.Empty;
	
	private tk2dMultiFontTextMesh text;
	
	void Start()
	{
		if ( PlayerPrefs.HasKey( "subscribeLink" ) )
		{
			this.subscribeLink = PlayerPrefs.GetString( "subscribeLink" ); 
		}
		
		text = transform.Find( "text" ).GetComponent<tk2dMultiFontTextMesh>();
	}
	
	void Update () 
	{
	}
	
	private void OnTouchRelease( UnityInputDetectorTouch t )
	{
		if ( this.subscribeLink != string.Empty )
		{
			Application.OpenURL( this.subscribeLink );
		}
	}
	
	public void SetText(string txt)
	{
		text.text = txt;
		text.Commit();
	}
}
