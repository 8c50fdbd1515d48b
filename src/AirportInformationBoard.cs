/*
 * Cycles a board through the sprites under InformationSprites, showing one at a time. Every 5
 * seconds, or at once on touch, a random sprite other than the current one fades to full alpha. At
 * the same time, all the others fade to zero over half a second. A touch also restarts the
 * 5-second timer and plays a click unless one is still sounding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AirportInformationBoard : MonoBehaviour 
{
	private List<tk2dSprite> informationSprites;
	private RandomList<tk2dSprite> randomInformationSprites;
	private float informationSwitchingPeriod = 5f;
	
	private tk2dSprite currentInformationSprite;
	
	private AudioSource clickSound;


#region Initialization Stuff

	
	private void Start()
	{
		Transform informationSpritesParent = transform.FindChild("InformationSprites");
		informationSprites = new List<tk2dSprite>(informationSpritesParent.GetComponentsInChildren<tk2dSprite>());
		
		randomInformationSprites = new RandomList<tk2dSprite>(informationSprites);	
		
		clickSound = transform.Find("clickDisplaySound").audio;
		
		DoShowRandomInformationSprite();
	}
	
	
#endregion
	
	
#region Button interface ctuff

	
	private void OnTouch( UnityInputDetectorTouch touch )
	{
		DoShowRandomInformationSprite();
		PlayClickSound();
	}
	
	
	private void PlayClickSound()
	{
		if (!clickSound.isPlaying)
		{
			clickSound.Play();
		}
	}
	
	
#endregion
	
	
#region Show information stuff

	
	private void DoShowRandomInformationSprite()
	{
		// Cancelling before rescheduling keeps a single timer. A touch 3 s into a cycle therefore
		// moves the next switch to 5 s after the touch.
		CancelInvoke("DoShowRandomInformationSprite");
		ShowRandomInformationSprite();
		Invoke("DoShowRandomInformationSprite", informationSwitchingPeriod);
	}
	
	
	private void ShowRandomInformationSprite()
	{
		currentInformationSprite = ChooseRandomInformationSprite();
		ShowInformationSprite(currentInformationSprite);	
	}
	
	
	private tk2dSprite ChooseRandomInformationSprite()
	{
		tk2dSprite randomInformationSprite = randomInformationSprites.GetAny();	
		// Picks are redrawn until they differ from the sprite on show. On the first call the
		// current sprite is null, so any pick is accepted.
		while ( randomInformationSprite == currentInformationSprite )
		{
			randomInformationSprite = randomInformationSprites.GetAny();
		}
		return randomInformationSprite;
	}
	
	
	//Fade old sprite to zero, fade new sprite to full
	private void ShowInformationSprite( tk2dSprite informationSprite )
	{
		// Sprites outside the collected list are ignored and nothing fades.
		if ( informationSprites.Contains(informationSprite) )
		{
			FadeSpriteToAlpha(informationSprite, 1f);
			
			List<tk2dSprite> remainingSprites = GetRemainingInformationSprites(informationSprite);
			remainingSprites.ForEach(delegate (tk2dSprite sprite) {
				FadeSpriteToAlpha(sprite, 0f);
			});		
		}		
	}
	
	
	private List<tk2dSprite> GetRemainingInformationSprites( tk2dSprite informationSprite )
	{
		List<tk2dSprite> remainingSprites = new List<tk2dSprite>(informationSprites);
		if ( remainingSprites.Contains(informationSprite) )
		{
			remainingSprites.Remove(informationSprite);
		}
		return remainingSprites;
	}
	
	
	private void FadeSpriteToAlpha( tk2dSprite sprite, float alpha )
	{
		// The colour is white and only alpha varies, so each fade also sets the sprite's tint to
		// white.
		Color color = new Color(1f, 1f, 1f, alpha);
				
		Hashtable pHash = new Hashtable();
		pHash.Add("time", 0.5f);
		pHash.Add("easeType",iTween.EaseType.easeInOutCubic);
		pHash.Add("color",color);
		iTween.ColorTo(sprite.gameObject, pHash);
	}
	
	
#endregion
	
}
