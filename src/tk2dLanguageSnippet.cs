/*
 * Replaces a text mesh's text with a localized snippet, using the text it held at Start as the
 * lookup key and refreshing on every language load until destroyed.
 */
using UnityEngine;

public class tk2dLanguageSnippet : MonoBehaviour 
{
	tk2dTextMesh text;
	tk2dMultiFontTextMesh multiText;
	string snippetID;
	
	// Use this for initialization
	void Start () 
	{
		text = GetComponent<tk2dTextMesh>();
		multiText = GetComponent<tk2dMultiFontTextMesh>();
		// tk2dTextMesh is preferred; the key is read once, so later text changes leave it as it
		// is.
		snippetID = (text == null) ? multiText.text : text.text;
		
		LanguageManager.AddListener(OnLanguageLoad);
		OnLanguageLoad();
	}
	
	void OnLanguageLoad()
	{
		if (text != null) 
		{
			text.text = LanguageManager.GetSnippet(snippetID);
			text.Commit();
		}
		else 
		{
			multiText.text = LanguageManager.GetSnippet(snippetID);
			multiText.Commit();
		}
	}
	
	void Update () 
	{
	}
	
	void OnDestroy()
	{
		LanguageManager.RemoveListener(OnLanguageLoad);
	}
}
