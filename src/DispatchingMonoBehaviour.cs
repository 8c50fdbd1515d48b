/*
 * Base class that keeps listener GameObjects and sends them named messages via SendMessage,
 * ignoring duplicates on add and pruning destroyed listeners while dispatching.
 */
using UnityEngine;
using System.Collections.Generic;

public class DispatchingMonoBehaviour : MonoBehaviour
{
	private List<GameObject> listeners = new List<GameObject>();
	
	public void AddEventListener(GameObject go)
	{
		if (!listeners.Contains(go))
		{
			listeners.Add (go);
		}
	}
	
	public void RemoveEventListener(GameObject go)
	{
		listeners.Remove (go);	
	}
	
	public void DispatchMessage(string message, object parameter = null)
	{
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			GameObject go = listeners[i];
			if (go)
			{
				// A null parameter selects the parameterless SendMessage overload, so receivers
				// may declare no arguments.
				if (parameter != null)
				{
					go.SendMessage (message, parameter, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					go.SendMessage (message, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				listeners.RemoveAt(i);
			}
		}
	}
}
