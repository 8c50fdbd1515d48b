/*
 * Switches a panda driver between a side pose and two front poses by enabling and disabling
 * renderers on child sprites found in Awake. The side pose hides the eyes and glasses, shows the
 * side head and driving hand, and blinks repeatedly. Each blink shows the eyelids and plays their
 * animation; the animation's completion delegate hides the eyelids again. The front poses stop
 * blinking and show the glasses, with either normal eyes and the driving hand or wink eyes and the
 * waving hand. ShowPandaNormalWaving with a period goes back to the side pose after that many
 * seconds.
 */
using UnityEngine;
using System;

public class PandaDriver : DispatchingMonoBehaviour
{
	tk2dAnimatedSprite eyeLidsSprite;

	tk2dSprite eyesNormalSprite;
	tk2dSprite eyesWinkSprite;

	tk2dSprite glassesSprite;

	tk2dSprite headNormalSprite;
	tk2dSprite headSideSprite;
	
	Transform handDriving;
	Transform handWaving;
	
	float blinkinPeriod = 3.0f;
	
	void Awake()
	{
		Transform panda = transform.FindChild( "Panda" );
		
		Transform head = panda.FindChild( "Head" );
		
		eyeLidsSprite = head.FindChild( "EyeLids" ).GetComponentInChildren<tk2dAnimatedSprite>();
		// Each blink animation that finishes hides the eyelids through this delegate.
		eyeLidsSprite.animationCompleteDelegate = OnBlinkDone;
		
		eyesNormalSprite = head.FindChild( "Eyes/EyesNormalSprite" ).GetComponent<tk2dSprite>();
		eyesWinkSprite = head.FindChild( "Eyes/EyesWinkSprite" ).GetComponent<tk2dSprite>();
		
		glassesSprite = head.FindChild( "GlassesSprite" ).GetComponent<tk2dSprite>();
		
		headNormalSprite = head.FindChild( "HeadNormalSprite" ).GetComponent<tk2dSprite>();
		headSideSprite = head.FindChild( "HeadSideSprite" ).GetComponent<tk2dSprite>();
		
		Transform hands = panda.FindChild( "Hands" );		
		
		handDriving = hands.FindChild( "HandDriving" );
		handWaving = hands.FindChild( "HandWaving" );
	}
	
	// Use this for initialization
	void Start()
	{
		// Starting in the side pose also starts the blink loop.
		ShowPandaSide();
	}
	
	/// <summary>
	/// Cycles the poses at 5, 10 and 15 seconds.
	/// </summary>
	void TestPanda()
	{
		Invoke( "ShowPandaNormal", 5.0f );
		Invoke( "ShowPandaNormalWaving", 10.0f );
		Invoke( "ShowPandaSide", 15.0f );	
	}
	

	
	public void ShowPandaNormal()
	{
		ShowNormalEyes();
		ShowGlasses();
		ShowNormalHead();
		StopBlinking();
		
		ShowHandDriving();
	}
	
	public void ShowPandaNormalWaving()
	{
		ShowWinkEyes();
		ShowGlasses();
		ShowNormalHead();
		StopBlinking();
		
		ShowHandWaving();
	}
	
	public void ShowPandaNormalWaving( float wavingPeriod )
	{
		// Cancelling a pending return keeps an earlier waving call from ending this wave too soon.
		CancelInvoke( "ShowPandaSide" );
		
		ShowPandaNormalWaving();
		// Dispatched as soon as the wave starts, not when it ends.
		DispatchMessage( "OnPandaDriverWavingFinished", this );
		Invoke( "ShowPandaSide", wavingPeriod );
	}
	
	public void ShowPandaSide()
	{
		HideEyes();
		HideGlasses();
		ShowSideHead();
		
		StartBlinking();
		
		ShowHandDriving();
	}
	
	void ShowHandDriving()
	{
		ToggleHands( true );	
	}
	
	void ShowHandWaving()
	{
		ToggleHands( false );	
	}
	
	void ToggleHands( bool isDriving )
	{
		handDriving.GetComponentInChildren<Renderer>().enabled = isDriving;
		handWaving.GetComponentInChildren<Renderer>().enabled = ! isDriving;	
		
		if( isDriving )
		{
			// Resets the wave animation to its first frame without playing it, so the next wave
			// starts from the beginning.
			handWaving.animation.SetToPercentage( 0.0f );
		}
		else
		{
			handWaving.animation.SetToPercentageAndPlay( 0.0f );
		}
	}

	void StartBlinking()
	{
		DoBlink();
	}

	void DoBlink()
	{
		// Cancelling first keeps a single pending blink, even when StartBlinking runs again while
		// the loop is active.
		CancelInvoke( "DoBlink" );
		ShowEyeLids();
		eyeLidsSprite.Play();
		Invoke( "DoBlink", GetBlinkingPeriod() );
	}
	
	float GetBlinkingPeriod()
	{
		float period = blinkinPeriod;
		// With the 3 second base this gives a random gap from 3 to 4.5 seconds between blinks.
		period += UnityEngine.Random.Range( 0, blinkinPeriod / 2.0f );
		return period;
	}
	
	void OnBlinkDone( tk2dAnimatedSprite sprite, int clipId )
	{
		HideEyeLids();
	}
	
	void StopBlinking()
	{
		// Stopping the loop alone would leave the eyelids on screen if a blink was playing.
		CancelInvoke( "DoBlink" );
		HideEyeLids();
	}

	void ShowNormalEyes()
	{
		ToggleEyes( true );		
	}
	
	void ShowWinkEyes()
	{
		ToggleEyes( false );
	}
	
	void ToggleEyes( bool areNormal )
	{
		eyesNormalSprite.renderer.enabled = areNormal;
		eyesWinkSprite.renderer.enabled = ! areNormal;		
	}
	
	void HideEyes()
	{
		eyesNormalSprite.renderer.enabled = false;
		eyesWinkSprite.renderer.enabled = false;		
	}
	
	void ShowEyeLids()
	{
		ToggleEyeLids( true );
	}
	
	void HideEyeLids()
	{
		ToggleEyeLids( false );	
	}
	
	void ToggleEyeLids( bool areVisible )
	{
		eyeLidsSprite.renderer.enabled = areVisible;
	}
	
	void ShowGlasses()
	{
		ToggleGlasses( true );
	}
	
	void HideGlasses()
	{
		ToggleGlasses( false );	
	}
	
	void ToggleGlasses( bool areVisible )
	{
		glassesSprite.renderer.enabled = areVisible;
	}
	
	void ShowNormalHead()
	{
		ToggleHead( true );
	}
	
	void ShowSideHead()
	{
		ToggleHead( false );	
	}
	
	void ToggleHead( bool isNormal )
	{
		headNormalSprite.renderer.enabled = isNormal;
		headSideSprite.renderer.enabled = ! isNormal;	
	}

}
