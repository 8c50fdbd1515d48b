/*
 * Relays each collision and trigger callback this object receives to registered GameObjects
 * through SendMessage under the same method name, so other objects can react to this collider's
 * contacts. Receivers without a matching method are ignored, and destroyed listeners are dropped
 * during dispatch.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColliderEventListener : MonoBehaviour 
{
	private List<GameObject> listeners;
		
	private void Awake()
	{
		listeners = new List<GameObject> ();
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	private void DispatchCollision(string message, Collision c)
	{
		// Iterating backward lets RemoveAt delete a destroyed entry without skipping the next one.
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			GameObject go = listeners[i];
			if (go)
			{
				go.SendMessage (message, c, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				listeners.RemoveAt(i);
			}
		}	
	}
	
	private void DispatchTrigger(string message, Collider c)
	{
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			GameObject go = listeners[i];
			if (go)
			{
				go.SendMessage (message, c, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				listeners.RemoveAt(i);
			}
		}
		
	}
	
	private void OnCollisionEnter(Collision c)
	{
		DispatchCollision ("OnCollisionEnter", c);
	}
	
	private void OnCollisionStay(Collision c)
	{
		DispatchCollision ("OnCollisionStay", c);
	}
	
 	private void OnCollisionExit(Collision c)
	{
		DispatchCollision ("OnCollisionExit", c);
	}
	
	private void OnTriggerEnter(Collider c)
	{
		DispatchTrigger ("OnTriggerEnter", c);
	}
	
	private void OnTriggerStay(Collider c)
	{
		DispatchTrigger ("OnTriggerStay", c);
	}
	
 	private void OnTriggerExit(Collider c)
	{
		DispatchTrigger ("OnTriggerExit", c);
	}
	
	/// <summary>
	/// Duplicates are not filtered, so adding the same object twice makes it receive each message
	/// twice.
	/// </summary>
	public void AddEventListener(GameObject go)
	{
		listeners.Add (go);
	}
	
	public void RemoveEventListener(GameObject go)
	{
		listeners.Remove (go);	
	}
}
