/*
 * Fades the "FadeableObjects" child to transparent white over half a second. At the same time it
 * tweens a value from the current sprite alpha down to zero. UpdateAlphaOnPlanes receives each
 * tween step and writes that value into the top and bottom colour alpha of every child
 * GradientPlane.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Common.Extensions;

public class LoaderObjectFader : DispatchingMonoBehaviour
{
	List<GradientPlane> gradientPlanes;
	
	GameObject fadeableObjectsParent;
	
	public float fadeoutvalue;
	
	float spritesAlphaValue = 1.0f;
	
	// Use this for initialization
	void Awake()
	{
		gradientPlanes = new List<GradientPlane>( GetComponentsInChildren<GradientPlane>() );
		
		fadeableObjectsParent = transform.Find( "FadeableObjects" ).gameObject;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void StartFadeOut()
	{
		// Only the alpha reaches zero; RGB ends at white.
		iTween.ColorTo( fadeableObjectsParent, new Color( 1.0f, 1.0f, 1.0f, 0.0f ), 0.5f );
		FadeOutGradientPlanes();		
	}	
	
	void FadeOutGradientPlanes()
	{
		Hashtable args = new Hashtable();
		
		// Starting from the stored value lets a second fade continue from where an earlier one
		// left off.
		args.Add( "from", spritesAlphaValue );
		args.Add( "to", 0.0f );
		args.Add( "oncompletetarget", gameObject );
		args.Add( "oncomplete", "OnFadeOutComplete" );
		args.Add( "onupdate", "UpdateAlphaOnPlanes" );
		
		iTween.ValueTo( gameObject, args );

	}
	
	void OnFadeOutComplete()
	{
		
	}
		
	/// <summary>
	/// The alpha follows the tween value, from its start value down to zero.
	/// </summary>
	void UpdateAlphaOnPlanes( float value )
	{
		// Stored so a later fade starts from this value.
		spritesAlphaValue = value;
		
		foreach( GradientPlane plane in gradientPlanes )
		{
			plane.topColor.a = spritesAlphaValue;
			plane.bottomColor.a = spritesAlphaValue;
		}
	}
}
