/*
 * Implements an on/off switch whose knob slides between its scene position and an "onposition"
 * child, labelled with the localized "on" and "off" snippets. Start registers the button as its
 * own listener, places the knob for the current state without animating, and subscribes to
 * language changes, which reload both labels. Once Start has run, toggle relabels the knob and
 * tweens it over 0.7 seconds. Every real change sends OnToggleButton to all listeners, and
 * OnDestroy drops the language subscription.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionToggleButton2 : MonoBehaviour 
{
	private bool on;
	private GameObject toggleGO;
	private Vector3 onPosition;
	private Vector3 offPosition;
	private List<GameObject> listeners;
	private bool active;
	private tk2dMultiFontTextMesh buttonText;
	private string buttonTextOn;
	private string buttonTextOff;
	
	void Awake()
	{
		this.listeners = new List<GameObject>();
	}
	
	
	void Start () 
	{
		addExternalListener(this.gameObject);
		
		buttonText = transform.FindChild("switch/text").GetComponent<tk2dMultiFontTextMesh>();
		toggleGO = transform.Find("switch").gameObject;
		
		onPosition = transform.Find("onposition").transform.localPosition;
		// The knob's position as placed in the scene is the off position, so it must be read
		// before the knob is moved.
		offPosition = toggleGO.transform.localPosition;
		
		Vector3 targPos = offPosition;
		if (on) targPos = onPosition;
		
		toggleGO.transform.localPosition = targPos;
		
		// Before this point, toggle only changes the state; the position set just above already
		// reflects that state.
		active = true; //no animation first time
		
		this.OnLanguage();

		LanguageManager.AddListener(OnLanguage);
		
	}
	
	private void OnLanguage()
	{
		this.buttonTextOn = LanguageManager.GetSnippet("on");
		this.buttonTextOff = LanguageManager.GetSnippet("off");
		UpdateTextsBeforeTween();
		UpdateTextsAfterTween();
	}
	
	void Update () {
	
	}
	
	private void OnTouch( UnityInputDetectorTouch touch )
	{
		toggle( !on );
	}
	
	public bool isOn()
	{
		return on;
	}
	
	public void toggle( bool _on )
	{
		// Setting the state the switch already has does nothing and notifies no listener.
		if (_on != on)
		{
			on = _on;
			
			Vector3 targPos = offPosition;
			if (on) targPos = onPosition;
			
			object[] param = {"islocal", true, 
									  "time", 0.7f, 
									  "position", targPos, 
									  "easetype", iTween.EaseType.easeOutCubic, 
									  "oncomplete", "UpdateTextsAfterTween",
							  		  "oncompletetarget", gameObject};
			// Before Start, listeners are still told about the change, but placing the knob is
			// left to Start.
			if (this.active)
			{
				UpdateTextsBeforeTween();
				iTween.MoveTo(this.toggleGO, iTween.Hash(param));
			}
			
			foreach( GameObject go in listeners)
			{
				Debug.Log("dispatching");
				// DontRequireReceiver means a listener without an OnToggleButton handler raises no
				// error.
				go.SendMessage("OnToggleButton", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private void UpdateTextsBeforeTween()
	{
		if (on)
		{
			buttonText.text = buttonTextOn;
		}
		else
		{
			buttonText.text = buttonTextOff;
		}
		buttonText.Commit();
	}
	
	private void UpdateTextsAfterTween()
	{
	}
	
	public void addExternalListener( GameObject go )
	{
		this.listeners.Add( go );
	}
	
	public void removeExternalListener( GameObject go )
	{
		this.listeners.Remove( go );
	}
	
	private void OnDestroy()
	{
		LanguageManager.RemoveListener(OnLanguage);
	}
}
