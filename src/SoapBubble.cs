/*
 * On start the bubble plays its appear clip and eases to a random z angle within plus or minus
 * maxRotation over one second. It is destroyed 2.7 seconds later whatever else happens. Remove
 * plays the disappear clip only once, and OnDisappeared reports OnBubbleRemoved.
 */
using System;


using UnityEngine;

public class SoapBubble : DispatchingMonoBehaviour
{
	bool removed;
	
	tk2dAnimatedSprite animatedSprite;

	public float maxRotation = 1F;
	
	void Start ()
	{
		animatedSprite = GetComponentInChildren<tk2dAnimatedSprite>();
		animatedSprite.Play("bubbleappear");
		RandomRotate();

		Invoke ("Dispose", 2.7F);
	}
	
	void Update ()
	{
	
	}
	
	void RandomRotate()
	{
		iTweenParams param = new iTweenParams();
		
		param.time = 1;
		param.easeType = iTween.EaseType.easeOutQuad;
		param.rotation = new Vector3(0, 0, UnityEngine.Random.Range(-maxRotation, maxRotation));
        iTween.RotateTo (gameObject, param.ToHash());
	}
	
	public void Remove()
	{
		if(removed)
			return;
	
		animatedSprite.Play("bubbledisappear");
		
		removed = true;
	}
	
	void Dispose()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	void OnDisappeared()
	{
		DispatchMessage("OnBubbleRemoved", this);
	}
}
