/*
 * Pulls a ForbiddenItem into the trolley by tweening it in 0.3 s to the trolley's x and y, keeping
 * the item's own z, then plays the throw sound and dispatches OnItemRemoved.
 */
using UnityEngine;

public class Trolley: DispatchingMonoBehaviour
{
	AudioSource throwingItemSound;
	#region Unity events
	void Start()
	{
		throwingItemSound = GetComponentInChildren<AudioSource>();
	}
	
	void Update()
	{
		
	}
	#endregion
	public void MoveObjectIn(ForbiddenItem forbiddenItem)
	{
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.position = new Vector3(transform.position.x, transform.position.y, forbiddenItem.transform.position.z);
		tweenparams.time = 0.3f;
		tweenparams.onCompleteTarget = this.gameObject;
		tweenparams.onComplete = "OnItemRemoved";
		
		iTween.MoveTo(forbiddenItem.gameObject, tweenparams.ToHash());
	}
	#region Tween actions
	void OnItemRemoved()
	{
		throwingItemSound.Play();
		DispatchMessage("OnItemRemoved", null);
	}
	#endregion
	
	public void HighLight()
	{
		// Punches the scale by up to 0.2 in x and y for one second before it springs back.
		iTween.PunchScale(gameObject, new Vector3(0.2f, 0.2f, 0f), 1f);
	}
}
