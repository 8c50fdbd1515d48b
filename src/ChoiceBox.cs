/*
 * Shows one string from a list of choices in a text mesh and steps through the list with left and
 * right buttons, wrapping at either end. Start finds the child text mesh and buttons and registers
 * this object as their listener. It then applies the choice requested earlier, or else the first
 * entry. Each index change redraws the text, through the translation function if one is set, and
 * sends OnChoiceBox to every registered listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChoiceBox : MonoBehaviour 
{
	public List<string> choices;
	private List<GameObject> listeners;
	private UnityInputDetectorBehaviour leftButton;
	private UnityInputDetectorBehaviour rightButton;
	private tk2dTextMesh text;
	private int currentIndex;
	private bool inited;
	private string choiceOnStart;
	public TranslationFunction translationFunction;
	
	void Awake()
	{
		this.listeners = new List<GameObject>();
	}
	
	void Start ()
	{
		text = transform.Find("text").GetComponent<tk2dTextMesh>();
		leftButton = transform.Find("leftbutton").GetComponent<UnityInputDetectorBehaviour>();
		rightButton = transform.Find("rightbutton").GetComponent<UnityInputDetectorBehaviour>();
		
		leftButton.addExternalListener( this.gameObject );
		rightButton.addExternalListener( this.gameObject );
		
		inited = true;
		
		// A choice stored by an earlier SetChoice takes priority over the first entry. An empty
		// list with no stored choice leaves the text as it was.
		if (choiceOnStart != null)
		{
			SetChoice( choiceOnStart );
		}
		else if (choices.Count > 0)
		{
			SetChoice( choices[0]);
		}
	}
	
	void Update () 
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
	
	public string GetChoice()
	{
		return choices[currentIndex];
	}
	
	public void SetChoice(string val)
	{
		// Until Start has found the text mesh, only the latest requested value is kept, and Start
		// applies it.
		if (!inited)
		{
			this.choiceOnStart = val;
			return;
		}
		
		// A value that is not in the list leaves the current choice unchanged and notifies no
		// listener.
		int index = choices.IndexOf( val );
		Debug.Log("set choice " +  val + " " + index);
		if (index > -1)
		{
			SetIndex(index);
		}
	}
	
	public void SetIndex(int newIndex)
	{
		if (newIndex > -1)
		{
			currentIndex = newIndex;
			
			if (translationFunction == null)
			{
				text.text = choices[currentIndex];
			}
			else
			{
				text.text = translationFunction(choices[currentIndex]);
			}
			
			text.Commit();
			
			foreach( GameObject go in listeners)
			{
				go.SendMessage("OnChoiceBox", this);
			}			
		}
	}
	
	public int GetIndex()
	{
		return currentIndex;
	}
	
	private void OnTouch( UnityInputDetectorTouch touch )
	{
		int ofs = 1;
		
		// Any touch that does not come from the left button steps forward.
		if (touch.source == this.leftButton)
		{
			ofs = -ofs;
		}
		
		int idx = currentIndex+ofs;
		Debug.Log("OnTouch " + currentIndex + "=>" + idx);
		// Wraps around. With 3 choices, stepping right from index 2 gives 3, which becomes 0;
		// stepping left from 0 gives -1, which becomes 2.
		if (idx >= choices.Count) 
		{
			idx = 0;
		}
		else if (idx < 0)
		{
			idx = choices.Count - 1;
		}
		Debug.Log("OnTouch2 " + currentIndex + "=>" + idx);
		SetIndex(idx);
	}
	
	
}
